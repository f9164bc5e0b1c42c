using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Prop with a life counter that shows impact effects on each hit and, once life reaches zero,
/// hides itself, notifies listeners and frees itself after two seconds.
/// </summary>
public class AI_Destroyable : AI_GameElement
{
	//********************** types ***************************************

	public delegate void DelegateObjectDestroyed();
	private delegate void FState();


    //******************* private fields *****************************
	
	private LANROREX_Particle lanrorexParticle;

	public LANROREX_Particle.eParticles eParticleImpact;
	public LANROREX_Particle.eParticles eParticleDestroy;
	
	
	public bool bShake = true;
	
	public float fCameraShakeAmplitude = 0.5f,
				 fCameraShakeDuration = 0.4f,
				 fShakeAmplitude = 10.0f,
				 fShakeDuration = 0.2f;
	
	/// <summary>
	/// Life starts here on Start; a value of zero or less makes the prop count as dead before any
	/// hit, so TakeDamage ignores every hit.
	/// </summary>
	public int iInitialLife = 10;
	private int iCurrentLife;
	
	public string sSoundImpact = "destroyable_impact",
				  sSoundDestroy = "destroyable_destroy";
	
	private TWEAK_Sound scrptSound;
	
	private GameObject goCurGameObject;
	/// <summary>
	/// Only the x position is kept, so shaking and restoring never touch y or z.
	/// </summary>
	private float fOrigin;
	
	private Transform trsfCurrentTransform;
	
	private FState StateMethod;
	
	
    //***************************** public fields *****************************
	
	public DelegateObjectDestroyed objectDestroyed;  //Event launch when the object is destroyed
	
	
    //**************************** private methods ******************************
	
	//Get variables and set intial values for variables
	private void Start()
	{
		//Get and set fields
		goCurGameObject = gameObject;
		
		scrptSound = gameObject.GetComponent<TWEAK_Sound>();
		
		lanrorexParticle = scrptVariableStore.scrptParticle;
		
		if(scrptSound != null)
		{
			// Both sounds are registered once here so TakeDamage and DoDestroy can play them by
			// name later.
			scrptSound.CreateSoundInMap(goCurGameObject, sSoundImpact, false, 0.7f);
			scrptSound.CreateSoundInMap(goCurGameObject, sSoundDestroy, false, 0.7f);
		}
		
		iCurrentLife = iInitialLife;
	
		trsfCurrentTransform = transform;
		// Read at Start, so a prop moved after Start snaps back to its old x at the end of a
		// shake.
		fOrigin = trsfCurrentTransform.position.x;
		
		
		StateMethod = Idle;
	}
			
	// Method called when a source do damage on the object
	public override void TakeDamage(int _damage, Vector3 _damagePosition)
	{	
		//Life is already 0 or less, we don't need to compute anymore
		if(!IsAlive())
			return;
		
		//Computes damage
		iCurrentLife -= _damage;
		
		//Play impact sound and particle
		if(scrptSound != null)
			scrptSound.PlayRandomSound(sSoundImpact);
		
		// Empty means no particle; the check avoids asking the particle system for an effect that
		// does not exist.
		if(eParticleImpact != LANROREX_Particle.eParticles.Empty)
			lanrorexParticle.CreateParticle(eParticleImpact, _damagePosition);
			
		//Camera and prop shake
		if(bShake)
		{
			scrptVariableStore.scrptCamera.ShakeCamera(fCameraShakeAmplitude/2, fCameraShakeDuration);
			StartCoroutine("StartShake");
		}
				
		//Check if the object has been destroyed
		if(!IsAlive())
			DoDestroy();
	}
	
	private void Update()
	{
		// Runs the current state each frame; StateMethod is set in Start, which Unity calls before
		// the first Update.
		StateMethod();
	}
		
	private void Idle()
	{}
		
	//Return true if the life is positive, otherwise it's dead
    public bool IsAlive()
	{
		return iCurrentLife > 0;
	}
		
	//Trigger all actions needed to destroy the object
	public void DoDestroy()
	{
		//Notify listeners that the object is going to be destroyed
		if(objectDestroyed != null)
			objectDestroyed();
			
		if(eParticleDestroy != LANROREX_Particle.eParticles.Empty)
			lanrorexParticle.CreateParticle(eParticleDestroy, trsfCurrentTransform.position);
		
		if(scrptSound != null)
			scrptSound.PlaySound(sSoundDestroy);
		
		//Disable all renderer
		Renderer[] renderers = goCurGameObject.GetComponentsInChildren<Renderer>();
		
		foreach(Renderer rend in renderers)
			rend.enabled = false;
		
		//Camera shake
		if(bShake)
			scrptVariableStore.scrptCamera.ShakeCamera(fCameraShakeAmplitude, fCameraShakeDuration);
		
		//Disable collider
		goCurGameObject.collider.enabled = false;
		
		//Destroy object after two seconds
		StartCoroutine("DelayDestroy");
	}
	
	//Coroutine to delay the destruction of the object
	private IEnumerator DelayDestroy()
	{
		// The two second wait leaves time for the destroy sound and particle to play before the
		// object goes away.
		yield return new WaitForSeconds(2.0f);
		
		if(scrptSound != null)
			scrptSound.DestroyScript();
		
		// Frees the object to the pool or destroys it, depending on how it was spawned.
		CallBeforeDestroy();
	}
	
	//Coroutine to shake the scenic prop after an impact
	private IEnumerator StartShake()
	{
		//Go in shake mode
		StateMethod = Shake;
		
		// Shake runs every frame until this wait ends, then EndShake puts the object back.
		yield return new WaitForSeconds(fShakeDuration);
		
		//Stop shake
		StateMethod = EndShake;
	}
	
	//Shake method: move the object randomly around its origin
	private void Shake()
	{
		//Get a random offset between -shake amplitude and shake amplitude
	 	trsfCurrentTransform.position = new Vector3(fOrigin + ((UnityEngine.Random.value * fShakeAmplitude * 2) - fShakeAmplitude) * Time.deltaTime, trsfCurrentTransform.position.y, trsfCurrentTransform.position.z);
	}
	
	//Put the object back on place
	private void EndShake()
	{
		// Restores the recorded x exactly, so shake offsets never pile up.
		transform.position = new Vector3(fOrigin, trsfCurrentTransform.position.y, trsfCurrentTransform.position.z);
		
		StateMethod = Idle;
	}
}
