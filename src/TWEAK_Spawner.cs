/*
 * Spawns pooled objects at this transform when any collider enters its trigger or SpawnObject is
 * called. DelaySpawn waits fCurTimeBetweenSpawn, which is 0 before the first spawn and
 * fTimeBetweenSpawn after it. It then takes an object from the pool manager, places, activates and
 * wires it, and restarts until iNbInstanceToClone objects have spawned in total.
 */
using UnityEngine;

public class TWEAK_Spawner : MonoBehaviour 
{
	public LANROREX_PoolManager.eObjectInPool eEnumObjects;
	public Delegates.DelegateTriggerOnObjectDestroy triggerObjectDestroy;

	private LANROREX_VariableStore scrptVariableStore;
	private LANROREX_PoolManager scrptPoolManager;
		
	public int iNbInstanceToClone = 1;
	public float fTimeBetweenSpawn;
	private int iCurNbInstanceClone;
	private float fCurTimeBetweenSpawn;
	public bool bDestroyAfterActivation;
	
	private GameObject goLastObjectSpawned;

	void Awake()
	{
		scrptVariableStore = LANROREX_StaticFunctions.GetVariableStore();
		scrptPoolManager = scrptVariableStore.scrptPoolManager;		
	}
	
	void OnTriggerEnter( Collider other )
	{
		StartCoroutine( DelaySpawn() );
	}
	
	public void SpawnObject()
	{
		StartCoroutine( DelaySpawn() );
	}
	
	private System.Collections.IEnumerator DelaySpawn()
	{
		yield return new WaitForSeconds( fCurTimeBetweenSpawn );

		iCurNbInstanceClone++;
		// From here on every wait uses the configured interval; only the very first spawn is
		// immediate.
		fCurTimeBetweenSpawn = fTimeBetweenSpawn;
		
		AI_GameElement goObj = scrptPoolManager.GetObject( eEnumObjects );
		goObj.transform.position = transform.position;
		goObj.transform.rotation = transform.rotation;
		goObj.gameObject.SetActiveRecursively( true );
		goObj.triggerObjectDestroy = triggerObjectDestroy;
		goLastObjectSpawned = goObj.gameObject;
		
		// The running total stops the chain once it reaches the target, however many chains run.
		if ( iCurNbInstanceClone >= iNbInstanceToClone )
		{
			if ( bDestroyAfterActivation )
			{
				Destroy( gameObject );
			}
		}
		else
		{
			StartCoroutine( DelaySpawn() );
		}
		
		// Reset runs after the object is positioned, activated and given its callback, and after
		// the next spawn is scheduled.
		goObj.Reset();
	}
	
	public GameObject LastObjectSpawned
	{
		get
		{
			return goLastObjectSpawned;
		}
	}
}
