/*
 * Keeps the player's targetable enemy list in step with this trigger. Colliders on the Enemy layer
 * tagged Troop are added to aiPlayer on entry and removed on exit, using the AI_Biped on the
 * collider's object.
 */
using UnityEngine;

public class TWEAK_PlayerSphereDetection : MonoBehaviour
{
	public AI_Biped aiPlayer;
	
	int iEnnemyLayer;
	
	void Awake()
	{
		iEnnemyLayer = LayerMask.NameToLayer("Enemy");
	}
	
	
	void OnTriggerEnter( Collider _other )
	{
		if ( _other == null ) { Debug.LogWarning( "TWEAK_PlayerSphereDetection::OnTriggerEnter NULL parameter" ); }

		if ( _other.gameObject.layer == iEnnemyLayer && _other.gameObject.tag == "Troop" )
		{
			// Get the ennemy's AI
			AI_Biped ennemy = _other.gameObject.GetComponent<AI_Biped>();
			aiPlayer.AddTargetableEnnemy( ennemy );
		}
	}
	
	void OnTriggerExit( Collider _other )
	{
		if ( _other.gameObject.layer == iEnnemyLayer && _other.gameObject.tag == "Troop" )
		{
			AI_Biped ennemy = _other.gameObject.GetComponent<AI_Biped>();
			aiPlayer.RemoveTargetableEnnemy( ennemy );
		}
	}
}
