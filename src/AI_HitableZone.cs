using UnityEngine;

/// <summary>
/// Part of a boss that bullets can destroy. It takes damage only while hitable (AI_Boss opens the
/// main zones once the secondary ones are gone) and tells the boss once when its life is gone, then is
/// destroyed.
/// </summary>
public class AI_HitableZone : AI_GameElement
{
	//---------------------------------------------------------------------------------
	public bool					bIsMainHitable;
	public int					iInitialLife = 10;

	private int					iCurrentLife;
	private bool				bHitable;
	private AI_Boss				scrptBoss;
	//---------------------------------------------------------------------------------

	//---------------------------------------------------------------------------------
	protected override void Awake()
	{
		base.Awake();
		iCurrentLife = iInitialLife;
	}
	//---------------------------------------------------------------------------------

	//---------------------------------------------------------------------------------
	public void SetScriptBoss(AI_Boss _scrptBoss)
	{
		scrptBoss = _scrptBoss;
	}

	public void SetHitable(bool _bHitable)
	{
		bHitable = _bHitable;
	}
	//---------------------------------------------------------------------------------

	//---------------------------------------------------------------------------------
	public override void TakeDamage(int _damage, Vector3 _damagePosition)
	{
		// A destroyed zone is no longer hitable, so the boss hears of it only once
		if(!bHitable || iCurrentLife <= 0)
			return;

		iCurrentLife -= _damage;
		if(iCurrentLife <= 0)
		{
			bHitable = false;
			scrptBoss.HittableZoneDestroyed(this);
			CallBeforeDestroy();
		}
	}
	//---------------------------------------------------------------------------------
}
