/*
 * Counts calls to ToActivateTrigger and fires on every iCptActivationToReach-th call, at once or
 * after fDelay seconds. When it fires and triggerActivated is set, it first activates each direct
 * child that has a TWEAK_Trigger and then calls triggerActivated. With bDestroyAfterActivation it
 * destroys this component, not the game object, either immediately or after fDelayBeforeDestroy.
 */
using System.Collections;
using UnityEngine;

public class TWEAK_Trigger : AI_GameElement 
{	
	public delegate void DelegateTriggerActivated();
	public DelegateTriggerActivated triggerActivated;
	public bool bDestroyAfterActivation;
	public float fDelay;
	public float fDelayBeforeDestroy;
		
	public int iCptActivationToReach = 1;
	
	private int iCptActivation;
		
	public void ToActivateTrigger()
	{
		iCptActivation++;
		// With a target of 3, the third call fires and resets the counter to 0, so calls 3, 6 and
		// 9 fire.
		if ( iCptActivation == iCptActivationToReach )
		{
			iCptActivation = 0;
			if ( fDelay > 0 )
			{
				StartCoroutine( DelayTriggerActivated() );
			}
			else
			{
				if ( triggerActivated != null )
				{
					CallChildTrigger();
					triggerActivated();
				}
				
				if ( bDestroyAfterActivation )
				{
					if ( fDelayBeforeDestroy == 0 )
					{
						Destroy(this);
					}
					else
					{
						StartCoroutine( DelayDestroy() );
					}
				}
			}
		}
	}
	
	private void CallChildTrigger()
	{
		Transform currentTransform = transform;
		int iNbChildren = currentTransform.GetChildCount();
				
		for ( int i = 0; i < iNbChildren; i++ )
		{
			// Each child's trigger receives one activation and fires only when its own count
			// reaches its target.
			if ( currentTransform.GetChild(i).gameObject.GetComponent<TWEAK_Trigger>() != null )
			{
				currentTransform.GetChild(i).gameObject.GetComponent<TWEAK_Trigger>().ToActivateTrigger();
			}
		}		
	}
	
	public void DestroyTrigger()
	{
		Destroy( gameObject );
	}
	
	IEnumerator DelayTriggerActivated()
	{
		yield return new WaitForSeconds( fDelay );
		if ( triggerActivated != null )
		{
			CallChildTrigger();
			triggerActivated();
		}
		
		if ( bDestroyAfterActivation )
		{
			if ( fDelayBeforeDestroy == 0 )
			{
				Destroy(this);
			}
			else
			{
				StartCoroutine( DelayDestroy() );
			}
		}	
	}
	
	IEnumerator DelayDestroy()
	{
		yield return new WaitForSeconds( fDelayBeforeDestroy );
		
		Destroy( this );
	}	
	
	public void ReinitCpt( int i )
	{
		iCptActivation = i;
	}		

	/// <summary>
	/// Any collider entering counts as one activation.
	/// </summary>
	void OnTriggerEnter( Collider other )
	{
		ToActivateTrigger();
	}
}
