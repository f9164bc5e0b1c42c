/*
 * Extends the enemy so that in Spotted it holds still when near or blocked, switches between
 * crouching and standing at random, and fires according to its pose. fCurrentCrouchedTime and
 * bIsCrouched are shared between Spotted and ExitSpotted, which stands the enemy up and clears the
 * timer before handing over to pursuit. Update repeats the base class's periodic checks and its
 * switch into Spotted.
 */
using UnityEngine;

public class AI_Ennemy2 : AI_Ennemy
{
    //############################## PUBLIC FIELDS ################################
    public float fMinTimeCrouched;
    public float fMinTimeStandUp;

    //########################### PRIVATE VARIABLES ###############################
    private float fCurrentCrouchedTime;

    private bool bIsCrouched;

    //################################ UNITY METHODS ##############################
    private void Start()
    {
        Init();
    }

    protected override void Init()
    {
        base.Init();

        bIsCrouched = false;
        fCurrentCrouchedTime = 0.0f;
    }

    private void Update()
    {
        StateMethod();

        fCurrentTime += Time.smoothDeltaTime;

        if (fCurrentTime >= fTimeBetweenRaycasts)
        {
            fCurrentTime = 0.0f;
        }

        if (fCurrentTime == 0)
        {
            if (bIsReady)
                CheckEnvironment();
        }

        if (iCurrentState != LANROREX_EnnemyState.SPOTTED)
        {
            if (IsSeeingPlayer)
            {
                if (bIsReady)
                {
                    bHasSpottedPlayer = true;
                    StateMethod = EnterSpotted;
                }
            }
        }
    }

    //############################## PROTECTED METHODS ###############################
    protected override void EnterSpotted()
    {
        base.EnterSpotted();

        //Check if player is on the same height to only shoot him if he is
        if (Mathf.Abs(v3LastPositionSeen.y -
                     trPointCheckPlayer.position.y) < 3.0f)
        {
            // Opens fire at once on spotting when within 3 units vertically, a tighter band than
            // the 5 used while the state runs.
            ControlFire(true);
        }
    }

    protected override void Spotted()
    {
        DispatchPlayerSpottedEvent();

        // Holds position when the player is within fMinDistanceToPlayer or the path is blocked;
        // otherwise it runs toward the player.
        if (DistanceToTarget(v3LastPositionSeen) <= fMinDistanceToPlayer || IsBlockedBySide)
        {
            //Always stop if the player is at the min distance
            ControlStop();

            fCurrentCrouchedTime += Time.smoothDeltaTime;

            //Crouch/Stand a bit
            if (bIsCrouched)
            {
                // A wall ahead stops the crouched enemy from firing.
                if (IsFacingAnObstacle)
                {
                    ControlFire(false);
                }
                else if(Mathf.Abs(v3LastPositionSeen.y - trPointCheckPlayer.position.y) < 5.0f && DistanceToTarget(v3LastPositionSeen) <= fMinDistanceToPlayer)
                {
                    ControlFire(true);
                }
                else
                    ControlFire(false);

                // Once crouched for fMinTimeCrouched, each frame has an even chance of trying to
                // stand; the timer restarts only when ControlStandUp returns true, so a failed try
                // is retried on a later frame.
                if (fCurrentCrouchedTime >= fMinTimeCrouched)
                {
                    int crouch = GetRandom(0, 1);
                    //if 1, crouch == true
                    //if 0, crouch == false (meaning uncrouch)
                    if (crouch == 0)
                    {
                        bIsCrouched = !ControlStandUp();
                        if (!bIsCrouched)
                            fCurrentCrouchedTime = 0.0f;
                    }
                }
            }
            else
            {
                if (Mathf.Abs(v3LastPositionSeen.y - trPointCheckPlayer.position.y) < 5.0f)
                {
                    // While any crouch idle clip still has weight, the enemy holds fire, so it
                    // does not shoot mid-transition.
                    if (IsStillCrouched() || DistanceToTarget(v3LastPositionSeen) > fMinDistanceToPlayer)
                    {
                        ControlFire(false);
                    }
                    else
                    {
                        ControlFire(true);
                    }
                }
                else
                    ControlFire(false);

                if (fCurrentCrouchedTime >= fMinTimeStandUp)
                {
                    // Crouches only while not moving, again on an even chance per frame once
                    // fMinTimeStandUp has passed.
                    if (iabdCharacter.GetVelocity() == Vector3.zero)
                    {
                        int crouch = GetRandom(0, 1);
                        if (crouch == 0)
                        {
                            fCurrentCrouchedTime = 0.0f;
                            bIsCrouched = true;
                            ControlCrouch();
                        }
                    }
                }
            }
        }
        else //The player is too far and there is no obstacle around
        {
            //Don't Fire
            if(DistanceToTarget(v3LastPositionSeen) > fMinDistanceToPlayer)
                ControlFire(false);

            // Crouched or crouch-moving, the enemy tries to stand up first before running.
            if (iabdCharacter.CurrentState == AI_Biped.STATE_CROUCH || iabdCharacter.CurrentState == AI_Biped.STATE_CROUCH_MOVE)
                bIsCrouched = !ControlStandUp();
            else if (!IsBlockedBySide)
            {
                ControlMove(v3DirectionRun);
            }
            else
            {
                ControlStop();
            }
        }

        if(!IsSeeingPlayer)
            StateMethod = ExitSpotted;
    }

    protected override void ExitSpotted()
    {
        // Stands up before the pursuit, so the chase starts upright.
        if (bIsCrouched)
            bIsCrouched = !ControlStandUp();

        fCurrentCrouchedTime = 0.0f;

        base.ExitSpotted();
    }

    private bool IsStillCrouched()
    {
		// Nonzero weight on any of the three crouch idle clips means the crouch is still blending,
		// even while it fades out.
		if(animation["idle crouch"].weight != 0.0f || animation["crouch&gunidle"].weight != 0.0f || animation["crouch&rifleidle"].weight!=0.0f)
		{
			return true;		
		}
		
		return false;
    }
}
