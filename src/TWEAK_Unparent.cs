/*
 * Detaches a collider tagged Player from its parent, moving it to the scene root, when it enters
 * this trigger.
 */
using UnityEngine;

public class TWEAK_Unparent : MonoBehaviour 
{
	void OnTriggerEnter( Collider other )
	{
		if ( other == null ) { Debug.LogWarning( "TWEAK_Unparent::OnTriggerEnter NULL parameter" ); }
		
		if ( other.tag == "Player" )
		{
			other.transform.parent = null;
		}
	}
}
