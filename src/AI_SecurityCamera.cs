/*
 * Drives a security camera with a state delegate that Update calls once per frame. Start adds a
 * trigger sphere and a kinematic Rigidbody, and records the starting look direction (-forward). A
 * Player-tagged collider entering the sphere becomes the target. MayDetect sweeps the camera back
 * and forth within iSweepRange degrees of that start direction, and hands over to Follow once the
 * target lies inside that range. Follow turns toward the target and, after fSpotTime seconds,
 * checks whether the camera faces it within fAngleDetection; if so it removes the sphere, raises
 * triggerActivated and destroys this component.
 */
using UnityEngine;

public class AI_SecurityCamera : MonoBehaviour 
{
	private delegate void FState();
	private FState			StateMethod;
	
	public delegate void 	DelegateTriggerActivated();
	public DelegateTriggerActivated triggerActivated;

	public float	fAngleDetection;
	
	private Transform		trsfObject;
	private Transform 		trsfTarget;
	
	private SphereCollider 	colSphere;
	
	public bool				bTriggerFront;
	public float			fTriggerRadius;
	
	public float			fSweepSpeed;
	private float			fCurSweedSpeed;
	public int 				iSweepRange;
	
	public float			fLookAtSpeed;
	
	public float			fSpotTime;
	private float			fSpottedTime;
	
	private Vector3			vOriginDirVector;
	
	private bool			bTriggered;
	
	// ========== 
	
	// Use this for initialization
	void Start() 
	{
		StateMethod			= EnterMayDetect;
		fCurSweedSpeed		= fSweepSpeed;
		bTriggered			= false;
		trsfObject			= transform;
		
		// The camera looks along -forward, and this start direction is captured once. Every sweep
		// and range test below is measured against it.
		vOriginDirVector	= -trsfObject.forward;
		
		colSphere = gameObject.AddComponent<SphereCollider>();
		colSphere.isTrigger = true;
		colSphere.radius 	= fTriggerRadius;
		// A Rigidbody on one of the two colliders is needed for Unity to send trigger messages.
		// Kinematic with no gravity keeps the camera from being moved by physics.
		Rigidbody rgbBody	= gameObject.AddComponent<Rigidbody>();
		rgbBody.useGravity	= false;
		rgbBody.isKinematic	= true;
		
		// Moves the sphere centre one radius along local +z, so the sphere's edge touches the
		// camera instead of surrounding it.
		if(bTriggerFront)
			colSphere.center = new Vector3(0.0f, 0.0f, fTriggerRadius);
	}
	
	// Update is called once per frame
	void Update()
	{
		StateMethod ();
	}
	
	private void OnTriggerEnter(Collider _col)
	{
		if(_col == null)
		{
			Debug.LogWarning("AI_SecurityCamera::OnTriggerEnter NULL parameter");
		}
		
		// Only the first target is captured; while one is held, other colliders entering are
		// ignored.
		if(trsfTarget == null)
		{
			if(_col.tag == "Player")
			{
				AI_GameElement scrptElement = _col.gameObject.GetComponent<AI_GameElement>();
				if(scrptElement != null)
				{
					trsfTarget = scrptElement.trsfCenter;
				}
				
				// Re-entering MayDetect also resets the spot timer.
				StateMethod = EnterMayDetect;
			}
		}
	}
	
	private void OnTriggerExit(Collider _col)
	{
		// Only the target leaving clears it.
		AI_GameElement scrptElement = _col.gameObject.GetComponent<AI_GameElement>();
		if(scrptElement != null && scrptElement.trsfCenter == trsfTarget)
		{
			trsfTarget = null;
			StateMethod = EnterMayDetect;
		}
	}
	
	private void LookAtTarget()
	{
		// Vector2.Angle drops z, so angles are measured in the XY plane. Past iSweepRange the
		// camera stops following and goes back to sweeping, which restarts the spot countdown.
		if(Vector2.Angle(-trsfObject.forward, vOriginDirVector) < iSweepRange)
		{
			// The Slerp factor is a fraction of the remaining turn: at 50 fps with fLookAtSpeed 5
			// it is 0.02 * 5 = 0.1 per frame.
			Quaternion rotation 	= Quaternion.LookRotation(trsfTarget.position-trsfObject.position, Vector3.forward);
			trsfObject.rotation 	= Quaternion.Slerp(trsfObject.rotation, rotation, Time.deltaTime * fLookAtSpeed);
		}
		else
		{
			StateMethod = EnterMayDetect;
		}
	}
	
	// Fonctions des Ã©tats
	
	private void EnterIdle()
	{
		StateMethod = Idle;
	}

	private void Idle()
	{
		// Idle Logic
	}
	
	private void EnterMayDetect()
	{
		StateMethod = MayDetect;
		fSpottedTime = fSpotTime;
	}
	
	private void MayDetect()
	{
		// smooth rotation
		if(!bTriggered && trsfTarget != null)
		{
			// Compares the target-to-camera direction with the start direction, so the target is
			// followed only while it stays inside the sweep cone.
			if(Vector2.Angle(vOriginDirVector, trsfObject.position - trsfTarget.position) < iSweepRange)
			{
				StateMethod = EnterFollow;
			}
			else
			{
				// Go back to origin pos
				if(Vector2.Angle(vOriginDirVector, -trsfObject.forward) >= iSweepRange)
				{
					// At the edge of the range the speed gets a new sign from GetSignAngle, so the
					// rotation heads back toward the start direction.
					fCurSweedSpeed = GetNewSweepSpeed();
				}
				trsfObject.Rotate(0.0f, fCurSweedSpeed * Time.deltaTime, 0.0f);
			}		
		}
		else
		{
			// Go back to origin pos
			if(Vector2.Angle(vOriginDirVector, -trsfObject.forward) >= iSweepRange)
			{
				fCurSweedSpeed = GetNewSweepSpeed();
			}
			trsfObject.Rotate(0.0f, fCurSweedSpeed * Time.deltaTime, 0.0f);
		}
	}
	
	private float GetNewSweepSpeed()
	{
		return fSweepSpeed * GetSignAngle(-trsfObject.forward, vOriginDirVector);
	}
	
	private int GetSignAngle(Vector3 _v1, Vector3 _v2)
	{
		// Only the y components decide the sign. If the current look's y (0.5) exceeds the
		// origin's (0.2), the result is -1, and with fSweepSpeed 30 the sweep becomes -30 degrees
		// per second.
		if(_v1.y > _v2.y)
			return -1;
			
		return 1;
	}
	
	private void EnterFollow()
	{
		StateMethod = Follow;
		fSpottedTime = fSpotTime;
	}
	
	private void Follow()
	{
		LookAtTarget();
		
		// Decrementation du compteur de temps de visionnage du joueur
		fSpottedTime -= Time.deltaTime;
		// The timer is reset in EnterFollow. With fSpotTime 2, the facing test starts after 2
		// seconds of continuous following and then repeats every frame.
		if(fSpottedTime < 0)
		{
			// Test si camera en face du joueur pour declenchement
			if(Vector2.Angle(-trsfObject.forward, trsfObject.position - trsfTarget.position) < fAngleDetection)
			{
				// Trigger event, dÃ©clenchement de l'ennui du joueur
				Destroy(gameObject.GetComponent<SphereCollider>());
				bTriggered = true;
				if(triggerActivated != null) triggerActivated();				
				Destroy (this);
			}
		}
	}
}
