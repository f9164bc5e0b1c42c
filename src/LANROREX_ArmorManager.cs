/*
 * Shows up to three armor groups according to the remaining lives, plays a create or destroy
 * particle when that count changes, and sends the HUD an armor count. Awake takes the particle and
 * game managers from the variable store and hides every group. Each UpdateArmor call then hides
 * all groups, re-enables those its life count earns and compares the count with the one from the
 * previous call.
 */
using System.Collections.Generic;
using UnityEngine;

public class LANROREX_ArmorManager : MonoBehaviour
{
    #region Inspector
    public List<GameObject> goArmor1;
    public List<GameObject> goArmor2;
    public List<GameObject> goArmor3;

    public LANROREX_Particle.eParticles eParticleCreate  = LANROREX_Particle.eParticles.Empty;
    public LANROREX_Particle.eParticles eParticleDestroy = LANROREX_Particle.eParticles.Empty;
    #endregion

    #region Private Variables
    private LANROREX_Particle    scrptParticles;
    private LANROREX_Game        scrptGame;
       
    private int iOldRemaining;  // Remaining lifes until last change
    #endregion

    #region Events

    private void Awake()
    {
        // Gestionnaires
        scrptParticles = LANROREX_StaticFunctions.GetVariableStore().scrptParticle;
        scrptGame      = LANROREX_StaticFunctions.GetVariableStore().scrptGame;

        // Initialisation
        ResetArmors();
        // Starting from 0 means the first update with more than one life counts as a gain and
        // plays the create particle.
        iOldRemaining = 0;

    }

    #endregion

    #region Public Functions

    public void UpdateArmor(int _iLifesRemaining)
    {
        // Remise a zero
        ResetArmors();

        // Thresholds: 2 lives show group 1, 3 or 4 add group 2, and 5 or more add group 3; 1 or
        // fewer shows none.
        if(_iLifesRemaining > 1)
        {
            ChangeArmorState(goArmor1, true);
        }

        if(_iLifesRemaining > 2)
        {
            ChangeArmorState(goArmor2, true);
        }

        if(_iLifesRemaining > 4)
        {
            ChangeArmorState(goArmor3, true);
        }

        // Si changement de points de vie -> particules
        if (_iLifesRemaining != iOldRemaining)
        {
            // Example: going from 3 to 2 plays the destroy particle, and going from 1 to 0 plays
            // nothing.
            UpdateParticles(_iLifesRemaining, (_iLifesRemaining > iOldRemaining));
        }

        // Mise a jour des points de vie
        iOldRemaining = _iLifesRemaining;
        
        // Mise a jour du HUD
		if (scrptGame != null && scrptGame.getGame() != null)
		{
			// The HUD gets lives minus one, never below zero: 3 lives shows 2 and 0 shows 0.
			scrptGame.getGame().updateArmorCount(Mathf.Max(_iLifesRemaining - 1, 0));
		}
    }
    #endregion

    #region Particles functions
    private void UpdateParticles(int _iNew, bool _bCreate)
    {
        // Dernier point de protection avant la mort du joueur -> destruction
        if(_iNew == 1 && !_bCreate)
        {
            DrawParticles (false);
        }
        // Sinon si mort du joueur, pas de particules
        else if(_iNew > 1)
        {
            DrawParticles (_bCreate);
        }
    }

    private void DrawParticles(bool _bCreate)
    {
        if (scrptParticles != null)
        {
            LANROREX_Particle.eParticles eType = _bCreate ? eParticleCreate : eParticleDestroy;

            // Empty means no particle is configured for that direction.
            if(eType != LANROREX_Particle.eParticles.Empty)
            {
                scrptParticles.CreateParticle(eType, transform.position);
            }
        }
    }
    #endregion

    #region Utils functions

    private void ResetArmors()
    {
        ChangeArmorState(goArmor1, false);
        ChangeArmorState(goArmor2, false);
        ChangeArmorState(goArmor3, false);
    }

    private void ChangeArmorState(List<GameObject> _armor, bool _active)
    {
        foreach(GameObject go in _armor)
        {
            go.active = _active;
        }
    }
    #endregion
}
