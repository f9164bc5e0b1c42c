/*
 * Tags its object Finish on Awake and raises evtEndLevel, passing itself, whenever any collider
 * enters its trigger or EndLevel is called.
 */
using UnityEngine;

[RequireComponent( typeof( SphereCollider ) )]
public class TWEAK_EndLevelCollider : MonoBehaviour 
{	
	public event ButtonHandler evtEndLevel;
	
	void Awake()
	{
		gameObject.tag = "Finish";
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void OnTriggerEnter( Collider other )
	{
		Debug.Log("ON TRIGGER END");
		// The null check skips the call when nothing has subscribed.
		if ( evtEndLevel != null )
		{
			evtEndLevel( this );
		}		
	}
	
	public void EndLevel()
	{
		if ( evtEndLevel != null )
		{
			evtEndLevel( this );
		}				
	}
}
