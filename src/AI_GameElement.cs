using UnityEngine;

//Script which must be on each object which can receive damages or must be destroy
public class AI_GameElement : MonoBehaviour
{
	//********************** public functions ***************************************
	
	// Method called when a source do damage on the object
	public virtual void TakeDamage(int _damage, Vector3 _damagePosition)
	{}

	/// <summary>
	/// Gets the center of the game element
	/// </summary>
	/// <returns>
	/// A <see cref="UnityEngine.Transform"/> which is correpsonding to the center
	/// </returns>
	public virtual Transform GetCenter()
	{
		// Awake sets this to the object's own transform when none is set in the inspector.
		return trsfCenter;
	}

	/// <summary>
	/// Call before destroyign the system
	/// </summary>
	protected virtual void CallBeforeDestroy()
	{
		// Listeners run before the object is pooled or destroyed, so they can still read it.
		if (triggerObjectDestroy != null)
		{
			triggerObjectDestroy();
		}

		//In one hit do destroy, object is sent to pool manager
		if (bSpawnedByPoolManager)
		{
            scrptPoolManager = LANROREX_StaticFunctions.GetVariableStore().scrptPoolManager;
			scrptPoolManager.FreeObject(this);
			// A pooled object is only switched off, not destroyed, so it can be handed out again
			// later.
			gameObject.SetActiveRecursively(false);
		}
		else
		{
        	Destroy(gameObject);
		}
	}

	/// <summary>
	/// Reset this instance.
	/// </summary>
	public virtual void Reset()
	{
		
	}

    private int iType;
    public int type
    {
        set { iType = value; }
        get{ return iType; }
    }

    //****************************** unity methods *******************************
    public virtual void TriggerEnter(Collider _col)
    {

    }

    public virtual void TriggerExit(Collider _col)
    {

    }

	//*********************************** protected methods ************************************
	protected virtual void Awake()
	{
		//Variables
		scrptVariableStore = LANROREX_StaticFunctions.GetVariableStore();
		scrptPoolManager = scrptVariableStore.scrptPoolManager;
		
		if(trsfCenter == null)
			trsfCenter = transform;
	}

    //******************************* private fields *****************************

    private bool bSpawnedByPoolManager = false;

    //****************************** Public fields **************************
    public bool spawnedByPoolManager
    {
        set { bSpawnedByPoolManager = value; }
        get { return bSpawnedByPoolManager; }
    }


	//variable store element
	protected LANROREX_VariableStore scrptVariableStore;
	protected LANROREX_PoolManager scrptPoolManager;

    //********************** public fields ***************************************
    public Transform trsfCenter;
    public Delegates.DelegateTriggerOnObjectDestroy triggerObjectDestroy;
}
