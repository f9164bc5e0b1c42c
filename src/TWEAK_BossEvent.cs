using UnityEngine;
using System.Collections;

/// <summary>
/// Base for boss animation-event receivers: shared weapon slots, sound and particle access, and
/// timed animation pause.
/// </summary>
public class TWEAK_BossEvent : MonoBehaviour 
{
	protected TWEAK_Sound scrptSound;
    public AI_Boss scrptBoss;
    public AI_Weapon scrptWeapon1;
    public AI_Weapon scrptWeapon2;
    protected LANROREX_VariableStore scrptVariableStore;
    protected LANROREX_Particle lanrorexParticle;
	
	protected float fOldSpeed;
	protected float fResumeTime;
	
	public virtual void Start()
	{
		scrptVariableStore = LANROREX_StaticFunctions.GetVariableStore();
		lanrorexParticle = scrptVariableStore.scrptParticle;
		
		scrptSound = gameObject.GetComponent<TWEAK_Sound>();
		// Sounds are only set up when a TWEAK_Sound is present; subclasses that use scrptSound
		// elsewhere depend on it.
		if (scrptSound != null)
		{
			InitSounds();
		}
	}
	
	protected virtual void InitSounds()
	{
		
	}
	
	/// <summary>
	/// Freezes every animation state and restores the speed after fSeconds. Only one speed is
	/// stored, the last running state's (a pause during a pause keeps it), and every state gets it
	/// back.
	/// </summary>
	public void PauseAnimation(float fSeconds)
	{
		fResumeTime = fSeconds;
		foreach (AnimationState asTmp in animation)
		{
			if (asTmp.speed != 0)
				fOldSpeed = asTmp.speed;
			asTmp.speed = 0;
		}
		StartCoroutine("ResumeAnimation");
	}
	
	protected IEnumerator ResumeAnimation()
	{
		yield return new WaitForSeconds(fResumeTime);
		
		foreach (AnimationState asTmp in animation)
		{
			asTmp.speed = fOldSpeed;
		}
	}
	
	public virtual void StopFire()
	{
		
	}
	
	public virtual void StopSounds()
	{
		
	}
}
