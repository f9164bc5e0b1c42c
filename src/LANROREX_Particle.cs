/*
 * Spawns particle prefabs by indexing goParticles with eParticles, and can swap the blood effects
 * for bloodless ones. Start caches the three blood prefabs and their three bloodless counterparts,
 * then applies the CfgBlood preference. DisableBlood overwrites the three blood slots of
 * goParticles with one set or the other, so later CreateParticle calls pick up the change without
 * knowing about it.
 */
using UnityEngine;

public class LANROREX_Particle : MonoBehaviour 
{
	/// <summary>
	/// Each value is an index into goParticles. The inspector array must follow this order with
	/// Empty at 0, and be longer than the largest value requested.
	/// </summary>
	public enum eParticles
	{
		Empty = 0,
		ImpactBlood0,
		ImpactBlood1,
		ExplosionNoSmoke,
		ImpactSpark,
		CanonEndSmoke,
		ExplosionSmokeAndSpark,
		ExplosionSphereYellow,
		ExplosionSphereWhite,
		FollowBluePoints,
		ExplosionAcid,
		ExplosionAcide2,
		ExplosionBlood,
		ExplosionFall,
		ExplosionStarFall,
		FollowStar,
		ImpactDarkness,
		ImpactGriffSpark,
		ImpactGriffSparkLittle,
		ImpactFireWorks,
		MiscSpawn,
		MiscEnchanted,
		MiscSleep,
		MiscSmokeFan,
		ImpactLightning,
		LaserFire,
		ExplosionLaser,
		ItemsIdleArmor,
		ItemIdleAmmo,
		ItemIdleSecret,
		CheckpointZone,
		ExplosionStarFallBig,
		ImpactNoBlood0,
		ImpactNoBlood1,
		ExplosionNoBlood,
		ParticleInvincible,
		BossExplosion,
		BossFootSpark,
		BossFootStep,
		BossSpark,
		BossExplosionFinal,
		ImpactBlue,
		ExplosionSphereWhiteBig,
		WhiteBeams,
		WhiteParticles,
		ItemIdleArmorShort,
		RocketTrail,
		FollowGreen,
		BossSmoke,
		RocketTrailSmall,
		FollowSmoke,
	}
	
	/// <summary>
	/// Indexed by eParticles; three of its slots are rewritten at run time by DisableBlood.
	/// </summary>
	public GameObject[] goParticles;
	
	/// <summary>
	/// Holds the original blood prefabs so they can be restored after the bloodless ones replace
	/// them.
	/// </summary>
	GameObject[] tgoParticlesBlood;
	GameObject[] tgoParticlesNoBlood;
	
	void Awake()
	{
	}
	
	void Start () 
	{
		tgoParticlesBlood = new GameObject[3];
		tgoParticlesNoBlood = new GameObject[3];
		
		int iImpactBlood0Rank = (int)eParticles.ImpactBlood0;
		int iImpactBlood1Rank = (int)eParticles.ImpactBlood1;
		int iExplosionBloodRank = (int)eParticles.ExplosionBlood;
		
		int iNoHImpactBlood0Rank = (int)eParticles.ImpactNoBlood0;
		int iNoHImpactBlood1Rank = (int)eParticles.ImpactNoBlood1;
		int iNoHExplosionBloodRank = (int)eParticles.ExplosionNoBlood;
		
		// Both sets are copied out before DisableBlood first runs. After the slots are
		// overwritten, this cache is the only reference left to the original blood prefabs.
		tgoParticlesBlood[0] = goParticles[iImpactBlood0Rank];
		tgoParticlesBlood[1] = goParticles[iImpactBlood1Rank];
		tgoParticlesBlood[2] = goParticles[iExplosionBloodRank];
		
		tgoParticlesNoBlood[0] = goParticles[iNoHImpactBlood0Rank];
		tgoParticlesNoBlood[1] = goParticles[iNoHImpactBlood1Rank];
		tgoParticlesNoBlood[2] = goParticles[iNoHExplosionBloodRank];
			
		// 0 = sans / 1 = avec
		DisableBlood(PlayerPrefs.GetInt("CfgBlood",(int)EN_CONST.C_BOOL_TRUE)==(int)EN_CONST.C_BOOL_FALSE);
	}
	
	/// <summary>
	/// True puts the bloodless prefabs into the ImpactBlood0, ImpactBlood1 and ExplosionBlood
	/// slots; false restores the cached blood ones. The caches must be filled by Start first. The
	/// bloodless slots are never touched, so requesting ImpactNoBlood0 directly works either way.
	/// </summary>
	public void DisableBlood(bool _bDisable)
	{
		int iImpactBlood0Rank = (int)eParticles.ImpactBlood0;
		int iImpactBlood1Rank = (int)eParticles.ImpactBlood1;
		int iExplosionBloodRank = (int)eParticles.ExplosionBlood;
		
		if(_bDisable)
		{
			Debug.Log("on desactive le sang");
			goParticles[iImpactBlood0Rank] = tgoParticlesNoBlood[0];
			goParticles[iImpactBlood1Rank] = tgoParticlesNoBlood[1];
			goParticles[iExplosionBloodRank] = tgoParticlesNoBlood[2];
		}else{
			
			goParticles[iImpactBlood0Rank] = tgoParticlesBlood[0];
			goParticles[iImpactBlood1Rank] = tgoParticlesBlood[1];
			goParticles[iExplosionBloodRank] = tgoParticlesBlood[2];
		}
	}
	
	public GameObject CreateParticle( eParticles _eParticleRank )
	{
		int iParticleRank = (int)_eParticleRank;
		// Only positive values spawn; Empty (0) or a negative value returns null without
		// instantiating. A value past the array end throws.
		if(iParticleRank>0)
		{
			GameObject goParticleCreate = goParticles[iParticleRank];
			return Instantiate(goParticleCreate) as GameObject;
		}
		return null;
	}
	
	public GameObject CreateParticle( eParticles _eParticleRank , Vector3 _vPos )
	{
		int iParticleRank = (int)_eParticleRank;
		if(iParticleRank>0)
		{
			GameObject goParticleCreate = goParticles[iParticleRank];
			return Instantiate(goParticleCreate, _vPos, Quaternion.identity) as GameObject;
		}
		return null;
	}
	
	
	public GameObject CreateParticle( eParticles _eParticleRank , Vector3 _vPos, Transform _trsfParent )
	{
		int iParticleRank = (int)_eParticleRank;
		if(iParticleRank>0)
		{
			GameObject goParticleCreate = goParticles[iParticleRank];
			goParticleCreate = Instantiate(goParticleCreate, _vPos, Quaternion.identity) as GameObject;
			// The copy is placed in world space first. Setting parent afterwards keeps that world
			// position rather than treating it as local.
			goParticleCreate.transform.parent = _trsfParent;
			return goParticleCreate;
		}
		return null;
	}
	
	public GameObject CreateParticle( eParticles _eParticleRank , Vector3 _vPos, Quaternion _qRot )
	{
		int iParticleRank = (int)_eParticleRank;
		if(iParticleRank>0)
		{
			GameObject goParticleCreate = goParticles[iParticleRank];
			goParticleCreate = Instantiate(goParticleCreate, _vPos, _qRot) as GameObject;
			return goParticleCreate;
		}
		return null;
	}
	
	public GameObject CreateParticle( eParticles _eParticleRank , Vector3 _vPos, Quaternion _qRot , Transform _trsfParent )
	{
		int iParticleRank = (int)_eParticleRank;
		if(iParticleRank>0)
		{
			GameObject goParticleCreate = goParticles[iParticleRank];
			goParticleCreate = Instantiate(goParticleCreate, _vPos, _qRot) as GameObject;
			goParticleCreate.transform.parent = _trsfParent;
			return goParticleCreate;
		}
		return null;
	}
}
