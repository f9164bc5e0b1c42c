/*
 * Kills the player when a collider tagged Player enters this trigger, using the player object held
 * in the shared variable store rather than the collider.
 */
using UnityEngine;

public class TWEAK_DeathZone : MonoBehaviour
{
	protected void OnTriggerEnter( Collider _other )
	{
		if ( _other == null ) { Debug.LogWarning( "TWEAK_DeathZone::OnTriggerEnter NULL parameter" ); }

		if ( _other.tag == "Player" )
		{
			// Get the player's AI
			AI_Biped player = LANROREX_StaticFunctions.GetVariableStore().scrptPlayer;
			player.GetComponent<LANROREX_HeroLifeHandler>().Die();
		}
	}
}
