/*
 * Plays a boss death. StartExplode begins a chain of BlowUp coroutines. Each one spawns a death
 * particle at a random explode point and plays a sound, waits 0.4 s and then starts the next,
 * until 10 have run. FinalBlowUp then plays the final particle and sound, shakes the camera, hides
 * every renderer under the object and calls EndDie on its AI_Boss.
 */
using UnityEngine;
using System.Collections;

public class TWEAK_BossExplode : MonoBehaviour {

    private LANROREX_VariableStore scrptVariablStore;
    private LANROREX_Particle scrptParticles;
	private TWEAK_Sound scrptSound;
    public LANROREX_Particle.eParticles eParticleBossDeath;
    public LANROREX_Particle.eParticles eParticleBossDeathFinal;
	public Transform [] trsfExplodes;
	public string sSoundBossDeath;
	public string sSoundBossDeathFinal;
	
	private int iBlowsDone;
	/// <summary>
	/// With the 0.4 s wait, 10 blows put the final blast about 4 seconds after StartExplode.
	/// </summary>
	private int iBlowsTotal = 10;

	protected void Start()
	{
		scrptVariablStore = LANROREX_StaticFunctions.GetVariableStore();
		scrptParticles = scrptVariablStore.scrptParticle;
		scrptSound = gameObject.GetComponent<TWEAK_Sound>();
		if (scrptSound)
		{
			scrptSound.CreateSoundInMap(gameObject, sSoundBossDeath, false);
			scrptSound.CreateSoundInMap(gameObject, sSoundBossDeathFinal, false);
		}
	}

	void Update ()
	{
	}
	
	public virtual void StartExplode()
	{
		// Resets the count so that each StartExplode plays a full 10 blows.
		iBlowsDone = 0;
		StartCoroutine("BlowUp");
	}
	
	protected virtual IEnumerator BlowUp()
	{
		DoBlowUp();
		yield return new WaitForSeconds(0.4f);
		iBlowsDone++;
		if (iBlowsDone < iBlowsTotal)
		{
			// Each coroutine starts its successor by name instead of looping.
			StartCoroutine("BlowUp");
		}
		else
		{
			FinalBlowUp();
		}
	}
	
	protected void DoBlowUp()
	{
		// A particle type of Empty turns off both the particle and the sound for each blow.
		if (eParticleBossDeath != LANROREX_Particle.eParticles.Empty)
		{
			if (trsfExplodes.Length > 0)
			{
				// Random.Range with int bounds excludes the maximum, so the index stays in the array.
				scrptParticles.CreateParticle(eParticleBossDeath, trsfExplodes[Random.Range(0, trsfExplodes.Length)].position);
			}
			if (scrptSound)
			{
				scrptSound.PlaySoundOneShot(sSoundBossDeath);
			}
		}
	}
	
	protected virtual void FinalBlowUp()
	{
		if (eParticleBossDeathFinal != LANROREX_Particle.eParticles.Empty)
		{
			if (trsfExplodes.Length > 0)
			{
				scrptParticles.CreateParticle(eParticleBossDeathFinal, trsfExplodes[0].position);
			}
			if (scrptSound)
			{
				scrptSound.PlaySoundOneShot(sSoundBossDeathFinal);
			}
			// The shake happens only when a final particle type is set.
			scrptVariablStore.scrptCamera.ShakeCamera(0.5f, 1);
		}
		
		// GetComponentsInChildren includes this object's own renderers. The object stays active
		// and is only made invisible.
		Renderer[] renders = gameObject.GetComponentsInChildren<Renderer>();
		foreach (Renderer rTmp in renders)
		{
			rTmp.enabled = false;
		}
		// This needs an AI_Boss on the same object.
		gameObject.GetComponent<AI_Boss>().EndDie();
	}
}
