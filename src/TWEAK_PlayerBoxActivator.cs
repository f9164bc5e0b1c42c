/*
 * Makes its BoxCollider a trigger and relays enter, exit and stay events from any collider to
 * optional delegates. When bIsOnlyOnce is set, counters limit the relays, and the first exit
 * relays PlayerExit and then destroys the object.
 */
using UnityEngine;

[RequireComponent( typeof( BoxCollider ) )]
public class TWEAK_PlayerBoxActivator : MonoBehaviour 
{
	public bool bIsOnlyOnce;
	
	public delegate void tweakHandler();
	public tweakHandler PlayerEnter;
	public tweakHandler PlayerExit;
	public tweakHandler PlayerIsIn;
	
	int iEnterCount;
	int iExitCount;

	// Use this for initialization
	void Start () 
	{
		BoxCollider bxCollider = GetComponent<BoxCollider>();
		bxCollider.isTrigger = true;

		iEnterCount = 0;
		iExitCount = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	void OnTriggerEnter(Collider _other)
	{
		// iEnterCount rises only when PlayerEnter has a subscriber, so with none the once-only
		// entry stays available.
		if ( bIsOnlyOnce && iEnterCount == 0 )
		{
			Debug.Log("OnTriggerEnter Only Once");
			if ( PlayerEnter != null ) { iEnterCount++;PlayerEnter(); }
		}
		else if ( !bIsOnlyOnce )
		{
			if ( PlayerEnter != null ) { iEnterCount++;PlayerEnter(); }
		}
	}

	void OnTriggerExit(Collider _other)
	{
		if ( bIsOnlyOnce && iExitCount == 0 )
		{
			if ( PlayerExit != null ) { iExitCount++;PlayerExit(); }
			Destroy( gameObject );
		}
		else
		{
			if ( PlayerExit != null ) { iExitCount++;PlayerExit(); }
		}
	}
	
	void OnTriggerStay(Collider _other)
	{
		// In once mode PlayerIsIn is relayed without counting while at most one entry has been
		// counted.
		if ( bIsOnlyOnce && iEnterCount <= 1 )
		{
			if ( PlayerIsIn != null ) { PlayerIsIn(); }
		}
		else
		{
			if ( PlayerIsIn != null ) { iEnterCount++;PlayerIsIn(); }
		}
	}
}
