using UnityEngine;

/// <summary>
/// Ladder trigger: the player biped entering it climbs (AI_Biped.EnterLadder) and leaving it
/// stops climbing (AI_Biped.ExitLadder). A biped that died on it is forgotten, so no exit is
/// sent for it later.
/// </summary>
public class AI_Ladder : MonoBehaviour
{
	//---------------------------------------------------------------------------------
	private AI_Biped			aiBiped;		// the biped on this ladder, null when none
	//---------------------------------------------------------------------------------

	//---------------------------------------------------------------------------------
	public void ForgetBiped()
	{
		aiBiped = null;
	}
	//---------------------------------------------------------------------------------

	//---------------------------------------------------------------------------------
	private void OnTriggerEnter(Collider _col)
	{
		if(_col == null)
		{
			Debug.LogWarning("AI_Ladder::OnTriggerEnter NULL parameter");
			return;
		}

		if(_col.tag == "Player")
		{
			AI_Biped aiEntering = _col.GetComponent<AI_Biped>();
			// A deactivated biped does not count the ladder, so it is not remembered either
			if(aiEntering != null && aiEntering.bIsActivated)
			{
				aiBiped = aiEntering;
				aiBiped.EnterLadder(this);
			}
		}
	}

	private void OnTriggerExit(Collider _col)
	{
		if(_col != null && aiBiped != null && _col.gameObject == aiBiped.gameObject)
		{
			AI_Biped aiLeaving = aiBiped;
			aiBiped = null;
			aiLeaving.ExitLadder(this);
		}
	}
	//---------------------------------------------------------------------------------
}
