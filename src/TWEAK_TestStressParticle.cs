using System;
using UnityEngine;

public class TWEAK_TestStressParticle : MonoBehaviour 
{
	public GameObject goParticle1ToInstantiate;	
	
	private float fTimer;

	// Use this for initialization
	void Start () 
	{
		 // The random start offsets the timers so that several stress emitters do not all fire on
		 // the same frame.
		 fTimer = UnityEngine.Random.Range( 0, 0.5f );
	}
	
	// Update is called once per frame
	void Update () 
	{
		fTimer += Time.deltaTime;
		
		// Creates a fresh instance about every 0.4 s, and none are ever destroyed.
		if ( fTimer > 0.4f )
		{	
			fTimer = 0;
			Instantiate( goParticle1ToInstantiate , transform.position, transform.rotation );
		}
	}
}
