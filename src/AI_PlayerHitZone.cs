using UnityEngine;

/// <summary>
/// The player's hit zone: a collider on the HitZone layer, the layer enemy shots hurt (AI_Bullet),
/// which hands the damage on to the player biped.
/// </summary>
public class AI_PlayerHitZone : AI_GameElement
{
	//---------------------------------------------------------------------------------
	public override void TakeDamage(int _damage, Vector3 _damagePosition)
	{
		scrptVariableStore.scrptPlayer.TakeDamage(_damage, _damagePosition);
	}
	//---------------------------------------------------------------------------------
}
