/*
 * Trigger volume that deals iDamage, from its own position, to any game element on the player
 * layer that enters it.
 */
using UnityEngine;

public class AI_HitZone : MonoBehaviour
{
	public int iDamage = 0;
	
	private void OnTriggerEnter(Collider _col)
	{
		if(_col == null)
			Debug.LogWarning("AI_HitZone::OnTriggerEnter NULL parameter");
		
		//UIPlayer
		if(_col.gameObject.layer == AI_Bullet.L_PLAYER)
		{
			AI_GameElement gameElement = _col.GetComponent<AI_GameElement>();
			
			if(gameElement != null)
			{
				gameElement.TakeDamage(iDamage, transform.position);
			}
		}
	}
}
