/*
 * Links a list of enemies so that when one spots or loses the player, every non-null enemy in the
 * list is told. An enemy is removed from the list when its biped dies.
 */
using UnityEngine;
using System.Collections.Generic;

public class LANROREX_IATroopManager : MonoBehaviour
{
    public List<AI_Ennemy> IAGroup;

    void Start()
    {
        foreach (AI_Ennemy ennemy in IAGroup)
        {
            // Every entry must have an AI_Biped component. Subscriptions are made once here, so
            // enemies added to the list later are not wired.
            ennemy.playerSpotted += new PlayerSpotted(PlayerSpotted);
            ennemy.playerLost += new PlayerLost(PlayerLost);

            AI_Biped biped = ennemy.GetComponent<AI_Biped>();
            biped.bipedDead += new BipedDead(IADead);
        }
    }


    private void PlayerSpotted(object sender, Vector3 _position)
    {
        foreach (AI_Ennemy ennemy in IAGroup)
        {
            if (ennemy != null)
            {
                ennemy.PlayerSpotted(_position);
            }
        }
    }


    private void PlayerLost(object sender)
    {
        foreach (AI_Ennemy ennemy in IAGroup)
        {
            if (ennemy != null)
            {
                ennemy.PlayerLost();
            }
        }
    }

    private void IADead(object sender)
    {
        AI_Ennemy ennemy = ((AI_Biped)sender).GetComponent<AI_Ennemy>();

        // List.Remove drops the first matching entry and does nothing if it is already gone.
        IAGroup.Remove(ennemy);
    }
}
