/*
 * Controls a character, player or enemy, through a state machine that Update steps once per frame
 * via the StateMethod delegate. Each state has an Enter method that picks its clip, a per-frame
 * step, and an Exit method. Public ChangeState(int) records the requested state and raises
 * bHaveToStop; the step then hands over to its Exit method, and the private ChangeState() installs
 * the next Enter method. Movement goes through Move and SimpleMove, which use a
 * CharacterController when one is present and translate the transform otherwise, while jumps and
 * falls accumulate in v3JumpVector. Firing, melee attacks on enemies in reach, ladders, damage and
 * death all feed the same machine, and GetAnimationToPlay turns the state and firing flag into a
 * clip name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Signature of the bipedDead event; CallBeforeDestroy raises it with this biped as the argument,
/// after the base class call.
/// </summary>
public delegate void BipedDead (AI_Biped _biped);

/// <summary>
/// Acts as the player when Awake finds no AI_Ennemy component and as an enemy otherwise. A null
/// aiEnnemy selects player-only steps throughout the class: the automatic Air switch in Update,
/// falling in ground states, camera shake on hits, invincibility after damage and the shared
/// bPlayerAlive flag.
/// </summary>
public class AI_Biped : AI_GameElement
{
    // Same numbers as LANROREX_BipedState.
    public enum eState { Idle, Walk, Run, Jump, Crouch, Roll, Climb, Air, WalkLowered, Dead, Hit, CAC }
    /// <summary>
    /// Integer aliases of eState so callers of ChangeState(int) can pass plain ints; STATE_STAND is
    /// Idle and STATE_CROUCH_MOVE is WalkLowered, while Climb, Air, Dead and Hit have no alias
    /// here.
    /// </summary>
    public const int STATE_STAND = (int)eState.Idle, STATE_WALK = (int)eState.Walk, STATE_RUN = (int)eState.Run, STATE_JUMP = (int)eState.Jump,
        STATE_CROUCH = (int)eState.Crouch, STATE_CROUCH_MOVE = (int)eState.WalkLowered, STATE_ROLL = (int)eState.Roll, STATE_CAC = (int)eState.CAC;
    /// <summary>
    /// The step that Update runs once per active frame. Every Enter, step and Exit method reassigns
    /// it, so a switch takes effect on the next frame: after a stop request, one frame goes to the
    /// Exit method and one to the Enter method before the new state's step runs.
    /// </summary>
    private FState StateMethod;
    public Transform trShoulders;
    /// <summary>
    /// Ray origins. The center point feeds IsTouchingTheGround and IsGoingToTouchTheGround, the
    /// back and front points feed IsGrounded, the two top points feed CanStandUp and the two shoot
    /// points feed IsStuckToAWall.
    /// </summary>
    public Transform trPointToGroundCenter;
    public Transform trPointToGroundBack;
    public Transform trPointToGroundFront;
    public Transform trPointToTopBack;
    public Transform trPointToTopFront;
    public Transform trPointToShootStandUp;
    public Transform trPointToShootCrouched;
    /// <summary>
    /// Derived in Awake from fRunningSpeed: a quarter of it for walking and half of it for crouched
    /// walking, so the default of 5 gives 1.25 and 2.5.
    /// </summary>
    private float fWalkingSpeed;
    /// <summary>
    /// Horizontal speed, eased toward a target by UpdateHorizontalSpeed. While climbing it is the
    /// sideways climb speed, and fCurrentVerticalSpeed is the vertical one.
    /// </summary>
    public float fCurrentSpeed;
    private float fCurrentVerticalSpeed;
    private float fWalkingCrouchSpeed;
    private Vector3 v3MoveDirection;
    /// <summary>
    /// Upward speed at which Jump stops calling ApplyJump and starts falling; EnterJump sets it for
    /// each jump, between fMinJumpHeight and fMaxJumpHeight.
    /// </summary>
    private float fRealMaxJumpHeight;
    /// <summary>
    /// Velocity in units per second used by ApplyJump and ApplyFall. Ground, roll and climb steps
    /// overwrite it every frame with their own movement, so a biped that walks off a ledge falls
    /// carrying that speed.
    /// </summary>
    private Vector3 v3JumpVector;
    private bool bStopJumping;
    private float fCurrentRollingSpeed;
    private int iCurrentState;
    private bool bIsCrouched;
    /// <summary>
    /// Bit mask of the single "Environment" layer, built in Awake; every raycast in the class tests
    /// only that layer.
    /// </summary>
    private int iLayerMask;
    private Transform trsf;
    private CharacterController ccController;
    private CapsuleCollider cCollider;
    private LANROREX_WeaponManager lanrorexWeaponManager;
    private LANROREX_LifeHandler lanrorexLifeHandler;
    private AI_Ennemy aiEnnemy;
    private TWEAK_SoundCharacter twSoundManager;
    private LANROREX_CameraFollow scrptCamera;
    private Transform trsfParent;
    private AnimationState currentAnimation;
    /// <summary>
    /// Target state of a pending request. ChangeState(int) stores it and raises bHaveToStop. The
    /// current step sees the flag and moves to its Exit method, which calls ChangeState() to turn
    /// iNextState into an Enter method.
    /// </summary>
    private int iNextState;
    private bool bHaveToStop;
    /// <summary>
    /// Frames spent standing still in the plain idle clip; reaching 250 plays a special idle and
    /// restarts the count.
    /// </summary>
    private int iCounterIdle;
    private bool bIsFiring;
    private float tHitTimer;
    private Vector3 v3ClimbingDirection;
    private Vector3 v3EnteredDirection;
    /// <summary>
    /// Number of ladder volumes currently overlapped; climbing lasts while it is above zero.
    /// lLadders holds the ladder objects so ExitDead can tell each one to forget this biped.
    /// </summary>
    private int iNbOfLaddersEntered;
    private List<AI_Ladder> lLadders;
    /// <summary>
    /// Burst-fire settings from InitFireData. fCurrentTime counts seconds inside the current phase,
    /// and bIsBursting tells whether that phase fires or pauses. Update flips the phase when the
    /// count passes fTimeByBurst or fTimeBetweenBursts.
    /// </summary>
    private bool bIsBurstFire;
    private float fTimeByBurst;
    private float fTimeBetweenBursts;
    private float fCurrentTime;
    private bool bIsBursting;
    /// <summary>
    /// True while the DropWeapon coroutine waits, so StopFire can stop it before starting a new
    /// one.
    /// </summary>
    private bool bDroppingStarted;
    private bool bLandSoundPlayed;
    private LANROREX_Particle lanrorexParticle;
    public LANROREX_Particle.eParticles eParticleBlood;
    public LANROREX_Particle.eParticles eParticleDead;
    public LANROREX_Particle.eParticles eParticleInvincible;
    /// <summary>
    /// Enemies in melee reach, managed by AddTargetableEnnemy and RemoveTargetableEnnemy; a
    /// non-empty list makes the player enter CAC instead of shooting. aiDeadEnnemies collects those
    /// killed in EnterCAC so they are removed only after the loop over this list ends.
    /// </summary>
    private List<AI_Biped> aiTargetableEnnemies;
    private List<AI_Biped> aiDeadEnnemies;
    /// <summary>
    /// Remembers that fire was held when a melee target, a melee attack or a hit interrupted it, so
    /// firing resumes in ExitCAC, Hit or RemoveTargetableEnnemy.
    /// </summary>
    private bool bWasFiring;
    public int iInvincibleTime;
    private bool bIsInvincible;
    public float fRunningSpeed = 5f;
    public float fClimbingSpeed = 5f;
    public float fMaxJumpHeight = 5.2f;
    public float fMinJumpHeight = 5f;
    public float fMaxJumpLength = 7f;
    public float fGravityForce = 18f;
    public float fHorizontalMovementSpeed = 4f;
    public float fRollingSpeed = 8f;
    public int iCacDamage = 2;
    private bool bIsFaceToFront = true;
    public bool bIsActivated = true;
    private bool bCanBeActivated = true;
    private bool bDirectionChanged = true;
    /// <summary>
    /// Crossfade length used when entering or leaving crouch postures; it is shorter than the
    /// default crossfade.
    /// </summary>
    private float fCrouchFadeTime = 0.05f;
    /// <summary>
    /// Divisors for the easing in UpdateHorizontalSpeed and UpdateVerticalSpeed. On ladders each
    /// call closes 1/50 of the vertical gap and 1/150 of the horizontal gap; on the ground each
    /// call closes 1/1.1 of the gap.
    /// </summary>
    private float fClimbVCoef = 50f;
    private float fClimbHCoef = 150f;
    private float fRunCoef = 1.1f;

    public event BipedDead bipedDead;
    /// <summary>
    /// Starts every biped in EnterIdle, caches its components and the shared scene objects, and
    /// splits player setup from enemy setup. The four idle and crouch firing clips go on animation
    /// layer 2 so DoFire can play them over the base pose without replacing it.
    /// </summary>
    protected override void Awake ()
    {
        base.Awake ();
        StateMethod = EnterIdle;
        fWalkingSpeed = fRunningSpeed / 4;
        fWalkingCrouchSpeed = fRunningSpeed / 2;
        trsf = gameObject.transform;
        ccController = GetComponent<CharacterController> ();
        // With no CharacterController the capsule collider is used instead; Move, SimpleMove,
        // GetVelocity, DeactivateCollider and GetColliderHeight each branch on this choice.
        if (ccController == null) {
            cCollider = collider as CapsuleCollider;
        }
        lanrorexWeaponManager = GetComponent<LANROREX_WeaponManager> ();
        lanrorexLifeHandler = GetComponent<LANROREX_LifeHandler> ();
        lanrorexParticle = LANROREX_StaticFunctions.GetVariableStore ().scrptParticle;
        aiEnnemy = GetComponent<AI_Ennemy> ();
        aiTargetableEnnemies = new List<AI_Biped> ();
        aiDeadEnnemies = new List<AI_Biped> ();
        twSoundManager = GetComponent<TWEAK_SoundCharacter> ();
        scrptCamera = LANROREX_StaticFunctions.GetVariableStore ().scrptCamera;
        // Only the player keeps its initial parent, which death and reanimation restore, and marks
        // itself alive in the shared variable store.
        if (aiEnnemy == null) {
            trsfParent = trsf.parent;
            LANROREX_StaticFunctions.GetVariableStore ().bPlayerAlive = true;
        }
        lLadders = new List<AI_Ladder> ();
        v3MoveDirection = trsf.forward;
        // For an upright biped this is forward with a y of -1, which is why
        // ChangeClimbingDirection uses a negative vertical speed to climb up.
        v3ClimbingDirection = trsf.forward - trsf.up;
        iLayerMask = 1 << LayerMask.NameToLayer ("Environment");
        animation ["idle&gun"].layer = 2;
        animation ["idle&rifle"].layer = 2;
        animation ["crouch&gun"].layer = 2;
        animation ["crouch&rifle"].layer = 2;
    }
    /// <summary>
    /// Runs the current state step, then forces the Air state, handles firing and pulls the biped
    /// back toward z = 0, in that order. When inactive, only a dead biped keeps stepping, and a
    /// biped disabled through EnabledBiped is held in idle or climb. A time scale of zero
    /// deactivates the biped, and a positive one reactivates it unless EnabledBiped(false) forbids
    /// it.
    /// </summary>
    private void Update ()
    {
        if (bIsActivated) {
            StateMethod ();
            // Only the player leaves a ground state by itself. Whenever IsGrounded finds no ground
            // outside Air, Jump, Climb and Dead, it requests Air through the usual stop handshake.
            if (iCurrentState != (int)eState.Air && iCurrentState != (int)eState.Jump &&
                iCurrentState != (int)eState.Climb && iCurrentState != (int)eState.Dead && !IsGrounded () &&
                aiEnnemy == null) {
                ChangeState ((int)eState.Air);
            }
            // Firing logic runs while fire is held. It also runs while bWasFiring remembers
            // interrupted fire, except in Hit. It is skipped on frames where an Exit method has
            // cleared currentAnimation.
            if (bIsFiring || (bWasFiring && iCurrentState != (int)eState.Hit)) {
                if (currentAnimation != null && iCurrentState != (int)eState.Dead) {
                    // Burst fire alternates two timed phases. With fTimeByBurst 0.5 and
                    // fTimeBetweenBursts 1, DoFire runs each frame for 0.5 s, then the weapon is
                    // told to stop each frame for 1 s. The frame that crosses a limit only resets
                    // the timer and flips the phase.
                    if (bIsBurstFire) {
                        if (bIsBursting) {
                            fCurrentTime += Time.smoothDeltaTime;
                            if (fCurrentTime < fTimeByBurst) {
                                DoFire ();
                            } else {
                                fCurrentTime = 0;
                                bIsBursting = false;
                            }
                        } else {
                            fCurrentTime += Time.smoothDeltaTime;
                            if (fCurrentTime < fTimeBetweenBursts) {
                                lanrorexWeaponManager.Fire (false);
                            } else {
                                fCurrentTime = 0;
                                bIsBursting = true;
                            }
                        }
                    } else {
                        // Player without burst fire. With an enemy in reach and on the ground, the
                        // weapon is stopped and CAC is entered directly, bypassing ChangeState;
                        // while rolling, jumping or in the air it keeps shooting instead. With
                        // nobody in reach it shoots unless a melee attack is playing.
                        if (aiEnnemy == null) {
                            if (aiTargetableEnnemies.Count > 0) {
                                if (iCurrentState != (int)eState.Roll && iCurrentState != (int)eState.Jump &&
                                    iCurrentState != (int)eState.Air) {
                                    if (iCurrentState != (int)eState.CAC) {
                                        lanrorexWeaponManager.Fire (false);
                                        StateMethod = EnterCAC;
                                    }
                                } else {
                                    DoFire ();
                                }
                            } else {
                                if (iCurrentState != (int)eState.CAC) {
                                    DoFire ();
                                }
                            }
                        } else {
                            DoFire ();
                        }
                    }
                }
            }
            // Any drift off z = 0 makes FixDirectionalVector aim the movement vectors back toward
            // that plane; enemies wait until bIsReady is set.
            if (trsf.position.z != 0) {
                if (aiEnnemy != null) {
                    if (aiEnnemy.bIsReady) {
                        FixDirectionalVector ();
                    }
                } else {
                    FixDirectionalVector ();
                }
            }
            if (Time.timeScale == 0) {
                bIsActivated = false;
            }
        } else {
            // EnterDead clears bIsActivated, so the dead steps (Dead, then ExitDead) run from this
            // branch instead.
            if (iCurrentState == (int)eState.Dead) {
                StateMethod ();
            } else {
                // After EnabledBiped(false), EnterIdle or EnterClimb is called directly every
                // frame, bypassing ChangeState, so the biped stays posed; the player also keeps
                // falling if it is not on the ground.
                if (!bCanBeActivated) {
                    if (iNbOfLaddersEntered == 0) {
                        EnterIdle ();
                        if (aiEnnemy == null && !IsTouchingTheGround ()) {
                            ApplyFall ();
                        }
                    } else {
                        EnterClimb ();
                    }
                }
            }
            if (Time.timeScale > 0 && bCanBeActivated) {
                bIsActivated = true;
            }
        }
    }
    
    /// <summary>
    /// Changes the state of the biped.
    /// </summary>
    /// <param name="_state">The new state</param>
    public void ChangeState (int _state)
    {
        // Requests are ignored while inactive, while dead, and when the state is already current,
        // though Climb may always be requested again. Dead switches at once to EnterDead. Climb
        // switches at once through ChangeState(). Any other state waits for the current step to
        // see bHaveToStop, which is raised only when not on a ladder, so on a ladder a non-climb
        // request only records iNextState.
        if (bIsActivated) {
            if (_state != iCurrentState || _state == (int)eState.Climb) {
                if (iCurrentState != (int)eState.Dead) {
                    bHaveToStop = false;
                    // Leaving a jump or a fall into Run, Walk or Idle eases the horizontal speed
                    // one step toward fHorizontalMovementSpeed or toward zero. With coefficient
                    // 1.1, a speed of 0 moves to 4 / 1.1 ≈ 3.64.
                    if (iCurrentState == (int)eState.Air || iCurrentState == (int)eState.Jump &&
                        iCurrentState != (int)eState.Dead) {
                        if (_state == (int)eState.Run || _state == (int)eState.Walk) {
                            UpdateHorizontalSpeed (fHorizontalMovementSpeed, fRunCoef);
                        } else if (_state == (int)eState.Idle) {
                            UpdateHorizontalSpeed (0, fRunCoef);
                        }
                    }
                    if (_state == (int)eState.Dead) {
                        StateMethod = EnterDead;
                        return;
                    }
                    iNextState = _state;
                    // A melee attack started while crouched returns to Crouch instead of standing
                    // Idle.
                    if (bIsCrouched && _state == (int)eState.Idle && iCurrentState == (int)eState.CAC) {
                        iNextState = (int)eState.Crouch;
                    }
                    if (_state == (int)eState.Climb) {
                        ChangeState ();
                    } else {
                        if (iNbOfLaddersEntered == 0) {
                            bHaveToStop = true;
                        }
                    }
                    // A jump requested in the Air state while already touching ground switches
                    // immediately instead of waiting for Air to reach ExitAir.
                    if (_state == (int)eState.Jump && iCurrentState == (int)eState.Air && IsTouchingTheGround ()) {
                        ChangeState ();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Maps iNextState to its Enter method. Hit and CAC have no case, so those values leave
    /// StateMethod as it is; they are entered only by direct assignment in TakeDamage and Update.
    /// </summary>
    private void ChangeState ()
    {
        switch (iNextState) {
        case (int)eState.Idle:
            StateMethod = EnterIdle;
            break;
        case (int)eState.Walk:
            StateMethod = EnterWalk;
            break;
        case (int)eState.Run:
            StateMethod = EnterRun;
            break;
        case (int)eState.Crouch:
            StateMethod = EnterCrouch;
            break;
        case (int)eState.Jump:
            StateMethod = EnterJump;
            break;
        case (int)eState.Roll:
            StateMethod = EnterRoll;
            break;
        case (int)eState.Climb:
            StateMethod = EnterClimb;
            break;
        case (int)eState.Air:
            StateMethod = EnterAir;
            break;
        case (int)eState.WalkLowered:
            StateMethod = EnterWalkingCrouch;
            break;
        case (int)eState.Dead:
            StateMethod = EnterDead;
            break;
        }
    }
    /// <summary>
    /// Enters the idle state.
    /// </summary>
    private void EnterIdle ()
    {
        // Restores the standing collider first, since Idle can follow a crouch, a roll or a
        // crouched melee attack. Coming from Crouch or WalkLowered, the crossfade uses the shorter
        // fCrouchFadeTime.
        ChangeCollider (false);
        int iPreviousState = iCurrentState;
        iCurrentState = (int)eState.Idle;
        string sAnimationToPlay = GetAnimationToPlay ();
        currentAnimation = animation [sAnimationToPlay];
        if (iPreviousState == (int)eState.Crouch || iPreviousState == (int)eState.WalkLowered) {
            animation.CrossFade (sAnimationToPlay, fCrouchFadeTime);
        } else {
            animation.CrossFade (sAnimationToPlay);
        }
        StateMethod = Idle;
        iCounterIdle = 0;
    }
    /// <summary>
    /// Does the steps of the idle state.
    /// </summary>
    private void Idle ()
    {
        // A leftover speed is cleared with one last move, which for a CharacterController is only
        // a downward push of one unit per second to keep ground contact. v3JumpVector becomes
        // zero, so a fall that starts from idle begins with no sideways drift.
        if (fCurrentSpeed != 0) {
            fCurrentSpeed = 0;
            Vector3 move = v3MoveDirection * fCurrentSpeed;
            if (ccController != null) {
                move -= Vector3.up;
            }
            Move (move * Time.smoothDeltaTime);
        }
        v3JumpVector = v3MoveDirection * fCurrentSpeed;
        // Special idle, for the player only and when not firing: after 250 consecutive still
        // frames in the plain "idle" clip, one of "idle special1" to "idle special4" is crossfaded
        // in, since GetRandom is inclusive. While any other clip is current, the clip from
        // GetAnimationToPlay is restarted once it stops, which is how a special idle ends.
        if (currentAnimation.name == "idle" && !bIsFiring && aiEnnemy == null) {
            Vector3 v3Velocity = GetVelocity ();
            if (v3Velocity == Vector3.zero) {
                iCounterIdle++;
                if (iCounterIdle == 250) {
                    int iSpecialIdleNumber = GetRandom (1, 4);
                    string sNewAnimation = "idle special" + iSpecialIdleNumber;
                    currentAnimation = animation [sNewAnimation];
                    animation.CrossFade (sNewAnimation);
                    iCounterIdle = 0;
                }
            }
        } else {
            iCounterIdle = 0;
            if (!animation.isPlaying) {
                string sAnimationToPlay = GetAnimationToPlay ();
                currentAnimation = animation [sAnimationToPlay];
                animation.CrossFade (sAnimationToPlay);
            }
        }
        if (aiEnnemy == null && !IsTouchingTheGround ()) {
            ApplyFall ();
        }
        if (bHaveToStop) {
            StateMethod = ExitIdle;
        }
    }
    /// <summary>
    /// Exits the idle state.
    /// </summary>
    private void ExitIdle ()
    {
        // Shared pattern of the stop handlers. Clearing currentAnimation makes Update skip firing
        // for this frame, clearing bHaveToStop consumes the request, and ChangeState() installs
        // the Enter method for iNextState.
        currentAnimation = null;
        bHaveToStop = false;
        ChangeState ();
    }
    /// <summary>
    /// Enters the walk state.
    /// </summary>
    private void EnterWalk ()
    {
        // Like the other Enter methods, this only sets the state, crossfades the clip that matches
        // the firing flag and installs the step; movement starts on the next frame.
        iCurrentState = (int)eState.Walk;
        string sAnimationToPlay = GetAnimationToPlay ();
        currentAnimation = animation [sAnimationToPlay];
        animation.CrossFade (sAnimationToPlay);
        StateMethod = Walk;
    }
    /// <summary>
    /// Does the steps of the walk state.
    /// </summary>
    private void Walk ()
    {
        // Eases toward walking speed, then moves along v3MoveDirection, which IsGrounded keeps
        // parallel to the slope under the back ground point. With a CharacterController, one extra
        // unit per second downward keeps the biped pressed to the ground.
        UpdateHorizontalSpeed (fWalkingSpeed, fRunCoef);
        Vector3 move = v3MoveDirection * fCurrentSpeed;
        if (ccController != null) {
            move -= Vector3.up;
        }
        Move (move * Time.smoothDeltaTime);
        // Stored as a velocity so that if this frame ends in Air, ApplyFall continues at the
        // walking speed.
        v3JumpVector = v3MoveDirection * fCurrentSpeed;
        if (bHaveToStop) {
            StateMethod = ExitWalk;
        }
    }
    /// <summary>
    /// Exits the walk state.
    /// </summary>
    private void ExitWalk ()
    {
        currentAnimation = null;
        bHaveToStop = false;
        ChangeState ();
    }
    /// <summary>
    /// Enters the run state.
    /// </summary>
    private void EnterRun ()
    {
        iCurrentState = (int)eState.Run;
        string sAnimationToPlay = GetAnimationToPlay ();
        currentAnimation = animation [sAnimationToPlay];
        animation.CrossFade (sAnimationToPlay);
        StateMethod = Run;
    }
    /// <summary>
    /// Does the steps of the run state.
    /// </summary>
    private void Run ()
    {
        // Same as Walk, at fRunningSpeed. From rest with coefficient 1.1, the speed reaches 4.55,
        // 4.96 and 4.996 on the first three frames and snaps to 5 on the fourth, because the gap
        // is then under 0.01.
        UpdateHorizontalSpeed (fRunningSpeed, fRunCoef);
        Vector3 move = v3MoveDirection * fCurrentSpeed;
        if (ccController != null) {
            move -= Vector3.up;
        }
        Move (move * Time.smoothDeltaTime);
        v3JumpVector = v3MoveDirection * fCurrentSpeed;
        if (bHaveToStop) {
            StateMethod = ExitRun;
        }
    }
    /// <summary>
    /// Exits the run state.
    /// </summary>
    private void ExitRun ()
    {
        // Unlike the other Exit methods, this performs one more running move before switching, so
        // the frame spent here keeps the biped moving.
        UpdateHorizontalSpeed (fRunningSpeed, fRunCoef);
        Vector3 move = v3MoveDirection * fCurrentSpeed;
        if (ccController != null) {
            move -= Vector3.up;
        }
        Move (move * Time.smoothDeltaTime);
        v3JumpVector = v3MoveDirection * fCurrentSpeed;
        currentAnimation = null;
        bHaveToStop = false;
        ChangeState ();
    }
    /// <summary>
    /// Enters the crouch state.
    /// </summary>
    private void EnterCrouch ()
    {
        // Lowers the collider after starting the crouch clip; if the collider is already lowered,
        // for example after a roll, ChangeCollider leaves it unchanged.
        iCurrentState = (int)eState.Crouch;
        string sAnimationToPlay = GetAnimationToPlay ();
        currentAnimation = animation [sAnimationToPlay];
        animation.CrossFade (sAnimationToPlay, fCrouchFadeTime);
        StateMethod = Crouch;
        ChangeCollider (true);
    }
    /// <summary>
    /// Does the steps of the crouch state.
    /// </summary>
    private void Crouch ()
    {
        // Crouch neither moves nor updates v3JumpVector; the player falls here only if the ground
        // disappears.
        if (bHaveToStop) {
            StateMethod = ExitCrouch;
        }
        if (aiEnnemy == null && !IsTouchingTheGround ()) {
            ApplyFall ();
        }
    }
    /// <summary>
    /// Exits the crouch state.
    /// </summary>
    private void ExitCrouch ()
    {
        currentAnimation = null;
        bHaveToStop = false;
        ChangeState ();
    }
    /// <summary>
    /// Enters the walk crouch state.
    /// </summary>
    private void EnterWalkingCrouch ()
    {
        // Unlike EnterCrouch, this does not lower the collider itself, so the collider height
        // depends on the state the biped came from.
        iCurrentState = (int)eState.WalkLowered;
        string sAnimationToPlay = GetAnimationToPlay ();
        currentAnimation = animation [sAnimationToPlay];
        animation.CrossFade (sAnimationToPlay);
        StateMethod = WalkingCrouch;
    }
    /// <summary>
    /// Does the steps of the walk crouch state.
    /// </summary>
    private void WalkingCrouch ()
    {
        UpdateHorizontalSpeed (fWalkingCrouchSpeed, fRunCoef);
        Vector3 move = v3MoveDirection * fCurrentSpeed;
        if (ccController != null) {
            move -= Vector3.up;
        }
        Move (move * Time.smoothDeltaTime);
        v3JumpVector = v3MoveDirection * fCurrentSpeed;
        if (bHaveToStop) {
            StateMethod = ExitWalkingCrouch;
        }
    }
    /// <summary>
    /// Exits the walk crouch state.
    /// </summary>
    private void ExitWalkingCrouch ()
    {
        currentAnimation = null;
        bHaveToStop = false;
        ChangeState ();
    }
    /// <summary>
    /// Enters the roll state.
    /// </summary>
    private void EnterRoll ()
    {
        // Lowers the collider for the roll and starts it at fRollingSpeed; the roll sound plays
        // once, here.
        ChangeCollider (true);
        iCurrentState = (int)eState.Roll;
        string sAnimationToPlay = GetAnimationToPlay ();
        currentAnimation = animation [sAnimationToPlay];
        animation.CrossFade (sAnimationToPlay);
        fCurrentRollingSpeed = fRollingSpeed;
        twSoundManager.PlaySoundRoulade ();
        StateMethod = Roll;
    }
    /// <summary>
    /// Does the steps of the roll state.
    /// </summary>
    private void Roll ()
    {
        // Speed falls linearly with the clip's normalized time: with fRollingSpeed 8, it is 8 at
        // the start, 4 halfway and 2.4 at 0.7, where the roll ends. The local fRollingSpeed
        // shadows the field of the same name. SimpleMove takes a speed, not a distance.
        float fAnimationTime = currentAnimation.normalizedTime;
        float fRollingSpeed = fCurrentRollingSpeed * (1 - fAnimationTime);
        Vector3 v3MovementWithSpeed = v3MoveDirection * fRollingSpeed;
        if (!IsGrounded ()) {
            v3MovementWithSpeed -= Vector3.up;
        }
        SimpleMove (v3MovementWithSpeed);
        v3JumpVector = v3MoveDirection * fRollingSpeed;
        // Past 70% of the clip the roll ends. On the ground it goes on through the pending
        // iNextState; otherwise it goes straight into Air.
        if (fAnimationTime > 0.7f) {
            if (IsTouchingTheGround ()) {
                StateMethod = ExitRoll;
            } else {
                StateMethod = EnterAir;
            }
        }
    }
    /// <summary>
    /// Exits the roll state.
    /// </summary>
    private void ExitRoll ()
    {
        bHaveToStop = false;
        currentAnimation = null;
        ChangeState ();
    }
    /// <summary>
    /// Enters the jump state.
    /// </summary>
    private void EnterJump ()
    {
        // Jump strength depends on how fast the biped was moving: the weight is fCurrentSpeed /
        // fRunningSpeed, capped at 1 and forced to 0 when the x velocity is zero.
        iCurrentState = (int)eState.Jump;
        string sAnimationToPlay = GetAnimationToPlay ();
        currentAnimation = animation [sAnimationToPlay];
        animation.CrossFade (sAnimationToPlay);
        twSoundManager.PlaySoundJump ();
        bStopJumping = false;
        float fWeightForJump;
        Vector3 v = GetVelocity ();
        if (v.x != 0) {
            fWeightForJump = fCurrentSpeed / fRunningSpeed;
        } else {
            fWeightForJump = 0;
        }
        if (fWeightForJump > 1) {
            fWeightForJump = 1;
        }
        // Example with the defaults (max 5.2, min 5, length 7, run 5). Running at full speed gives
        // a weight of 1, a cap of 5.2 - 0.2 / 2 × 1 = 5.1 and a launch vector of (7 × forward.x,
        // 5, 0). Standing gives a cap of 5.2 and no sideways speed.
        fRealMaxJumpHeight = fMaxJumpHeight - ((fMaxJumpHeight - fMinJumpHeight) / 2 * fWeightForJump);
        float fMaxVerticalMovement = fMinJumpHeight;
        float fMaxHorizontalMovement = fMaxJumpLength * fWeightForJump;
        v3JumpVector = new Vector3 (trsf.forward.x * fMaxHorizontalMovement, fMaxVerticalMovement, 0);
        StateMethod = Jump;
    }
    /// <summary>
    /// Does the steps of the jump state.
    /// </summary>
    private void Jump ()
    {
        // While rising, ApplyJump adds 0.5 per second to the upward speed. From 5, a cap of 5.1 is
        // reached after 0.2 s and 5.2 after 0.4 s, or sooner through StopJump; after that, gravity
        // applies. The state ends when the jump clip stops, whatever the height.
        if (!bStopJumping) {
            ApplyJump ();
            if (v3JumpVector.y >= fRealMaxJumpHeight) {
                bStopJumping = true;
            }
        } else {
            ApplyFall ();
        }
        if (!animation.isPlaying) {
            StateMethod = ExitJump;
        }
    }
    /// <summary>
    /// Exits the jump state.
    /// </summary>
    private void ExitJump ()
    {
        // Takes one fall step, then enters Air, leaving bStopJumping false for the next jump.
        bHaveToStop = false;
        bStopJumping = false;
        currentAnimation = null;
        ApplyFall ();
        StateMethod = EnterAir;
    }
    /// <summary>
    /// Informs the biped that we don't want it to jump anymore.
    /// </summary>
    public void StopJump ()
    {
        // Only sets a flag that Jump checks; outside the Jump state it has no effect, because the
        // next EnterJump clears it.
        if (bIsActivated) {
            bStopJumping = true;
        }
    }
    /// <summary>
    /// Enters the air state.
    /// </summary>
    private void EnterAir ()
    {
        // Restores the standing collider, so a roll or crouch that runs off a ledge falls at full
        // height, and applies a first fall step.
        ChangeCollider (false);
        iCurrentState = (int)eState.Air;
        string sAnimationToPlay = GetAnimationToPlay ();
        currentAnimation = animation [sAnimationToPlay];
        animation.CrossFade (sAnimationToPlay);
        ApplyFall ();
        StateMethod = Air;
    }
    /// <summary>
    /// Does the steps of the air state.
    /// </summary>
    private void Air ()
    {
        // IsGoingToTouchTheGround looks 0.4 units down, farther than the 0.05 of
        // IsTouchingTheGround, so the landing clip starts shortly before contact.
        ApplyFall ();
        if (IsGoingToTouchTheGround ()) {
            string sAnimationToPlay = GetAnimationToPlay ();
            currentAnimation = animation [sAnimationToPlay];
            animation.CrossFade (sAnimationToPlay, 0.1f);
            bLandSoundPlayed = false;
            StateMethod = ExitAir;
        }
    }
    /// <summary>
    /// Exits the air state.
    /// </summary>
    private void ExitAir ()
    {
        // Keeps falling until contact, plays the land sound on the first grounded frame, and
        // leaves once the landing clip passes 30% of its length. Clearing v3JumpVector at that
        // point stops leftover fall speed from carrying into the next state, which comes from
        // iNextState.
        if (!(IsTouchingTheGround ())) {
            ApplyFall ();
        } else if (!bLandSoundPlayed) {
            // Once, on the first frame on the ground
            bLandSoundPlayed = true;
            twSoundManager.PlaySoundLand ();
        }
        bHaveToStop = false;
        float fAnimationTime = currentAnimation.normalizedTime;
        if (fAnimationTime > 0.3f) {
            v3JumpVector = Vector3.zero;
            currentAnimation = null;
            ChangeState ();
        }
    }
    /// <summary>
    /// Enters the climb state.
    /// </summary>
    private void EnterClimb ()
    {
        // Initial climb speeds continue the biped's movement: each velocity axis is clamped to ±1
        // and scaled by half of fClimbingSpeed. With fClimbingSpeed 5, entering while falling at
        // -3 on y gives a vertical speed of 2.5, which moves down because the climb direction's y
        // is -1; an x velocity of 4 gives a sideways speed of 2.5.
        v3EnteredDirection = Vector3.zero;
        Vector3 v3Velocity = GetVelocity ();
        fCurrentSpeed = Mathf.Abs ((fClimbingSpeed / 2) * Mathf.Clamp (v3Velocity.x, -1, 1));
        fCurrentVerticalSpeed = (fClimbingSpeed / 2) * Mathf.Clamp (-v3Velocity.y, -1, 1);
        iCurrentState = (int)eState.Climb;
        string sAnimationToPlay = GetAnimationToPlay ();
        currentAnimation = animation [sAnimationToPlay];
        animation.CrossFade (sAnimationToPlay);
        twSoundManager.PlaySoundClimb ();
        StateMethod = Climb;
    }
    /// <summary>
    /// Does the steps of the climb state.
    /// </summary>
    private void Climb ()
    {
        // Recomputed each frame because TurnBack may have rotated the transform. Sound volume
        // follows speed: moving sideways at 2.5 with fClimbingSpeed 5 gives 0.5. The clip changes
        // only when ChangeClimbingDirection has reported a new direction.
        v3ClimbingDirection = trsf.forward - trsf.up;
        Vector3 v3Movement = new Vector3 (v3ClimbingDirection.x * fCurrentSpeed, v3ClimbingDirection.y * fCurrentVerticalSpeed,
                                         0);
        Move (v3Movement * Time.smoothDeltaTime);
        v3JumpVector = v3Movement;
        twSoundManager.ChangeSoundClimbVolume (Mathf.Clamp01 (v3Movement.magnitude / fClimbingSpeed));
        if (bDirectionChanged) {
            bDirectionChanged = false;
            animation.CrossFade (GetAnimationToPlay (), 0.5f);
        }
        if (bHaveToStop) {
            StateMethod = ExitClimb;
        }
    }
    /// <summary>
    /// Exits the climb state.
    /// </summary>
    private void ExitClimb ()
    {
        // Does a last climb move, stops the climb sound and zeroes both speeds, then always
        // continues in Air, whatever iNextState holds.
        v3ClimbingDirection = trsf.forward - trsf.up;
        Vector3 v3Movement = new Vector3 (v3ClimbingDirection.x * fCurrentSpeed, v3ClimbingDirection.y * fCurrentVerticalSpeed,
                                         0);
        Move (v3Movement * Time.smoothDeltaTime);
        v3JumpVector = v3Movement;
        twSoundManager.StopSoundClimb ();
        fCurrentSpeed = 0;
        fCurrentVerticalSpeed = 0;
        bHaveToStop = false;
        StateMethod = EnterAir;
    }
    /// <summary>
    /// Enters the CAC state.
    /// </summary>
    private void EnterCAC ()
    {
        // Runs the whole melee hit in this one frame. It stops firing while remembering it, then
        // damages every enemy in aiTargetableEnnemies by iCacDamage at its center; an enemy added
        // twice is hit twice.
        iCurrentState = (int)eState.CAC;
        if (bIsFiring) {
            StopFire ();
            bWasFiring = true;
        }
        string sAnimationToPlay = GetAnimationToPlay ();
        currentAnimation = animation [sAnimationToPlay];
        animation.CrossFade (sAnimationToPlay);
        twSoundManager.PlaySoundCAC ();
        foreach (AI_Biped _ennemy in aiTargetableEnnemies) {
            _ennemy.TakeDamage (iCacDamage, _ennemy.trsfCenter.position);
            // Enemies left with no lives are collected and removed after the loop, because
            // RemoveTargetableEnnemy changes the list being enumerated. Emptying the list can
            // restart firing when bWasFiring is set.
            LANROREX_BipedLifeHandler _life = _ennemy.GetComponent<LANROREX_BipedLifeHandler> ();
            if (_life.iRemainingLifes == 0) {
                aiDeadEnnemies.Add (_ennemy);
            }
        }
        foreach (AI_Biped _deadEnnemy in aiDeadEnnemies) {
            RemoveTargetableEnnemy (_deadEnnemy);
        }
        aiDeadEnnemies.Clear ();
        StateMethod = CAC;
    }
    /// <summary>
    /// Does the steps of the CAC state.
    /// </summary>
    private void CAC ()
    {
        // Waits for the melee clip to end; the player still falls if the ground goes away.
        if (aiEnnemy == null && !IsTouchingTheGround ()) {
            ApplyFall ();
        }
        if (!animation.isPlaying) {
            StateMethod = ExitCAC;
        }
    }
    /// <summary>
    /// Exits the CAC state.
    /// </summary>
    private void ExitCAC ()
    {
        // Resumes held fire. It then returns to Climb if still on a ladder, to Crouch if the
        // collider is lowered, or otherwise to iNextState.
        bHaveToStop = false;
        if (bWasFiring) {
            Fire ();
        }
        if (iNbOfLaddersEntered == 0) {
            twSoundManager.StopSoundClimb ();
            if (bIsCrouched) {
                ChangeState ((int)eState.Crouch);
                ChangeState ();
            } else {
                ChangeState ();
            }
        } else {
            ChangeState ((int)eState.Climb);
        }
    }
    /// <summary>
    /// Enters the hit state.
    /// </summary>
    private void EnterHit ()
    {
        // Interrupts firing the same way EnterCAC does, and shakes the camera for the player. The
        // hit lasts 0.2 s, timed by tHitTimer in Hit.
        iCurrentState = (int)eState.Hit;
        if (bIsFiring) {
            StopFire ();
            bWasFiring = true;
        }
        string sAnimationToPlay = GetAnimationToPlay ();
        currentAnimation = animation [sAnimationToPlay];
        animation.CrossFade (sAnimationToPlay, 0.1f);
        if (aiEnnemy == null) {
            scrptCamera.ShakeCamera (0.03f, 0.5f);
        }
        StateMethod = Hit;
        tHitTimer = 0;
    }
    /// <summary>
    /// Does the steps of the hit state.
    /// </summary>
    private void Hit ()
    {
        // After 0.2 s, resumes held fire and leaves for iNextState, or returns to Climb if on a
        // ladder. The climb sound is stopped when off ladders.
        tHitTimer += Time.smoothDeltaTime;
        if (tHitTimer >= 0.2f) {
            if (bWasFiring) {
                Fire ();
            }
            bHaveToStop = false;
            if (iNbOfLaddersEntered == 0) {
                twSoundManager.StopSoundClimb ();
                ChangeState ();
            } else {
                ChangeState ((int)eState.Climb);
            }
        }
        if (aiEnnemy == null && !IsTouchingTheGround ()) {
            ApplyFall ();
        }
    }
    /// <summary>
    /// Enters the dead state.
    /// </summary>
    private void EnterDead ()
    {
        // Death while in the air or jumping always uses "death1"; otherwise one of "death1" to
        // "death3" is picked at random. Once deactivated, only Update's inactive branch runs the
        // dead steps.
        string sAnimationToPlay;
        if (iCurrentState == (int)eState.Air || iCurrentState == (int)eState.Jump) {
            sAnimationToPlay = "death1";
        } else {
            int iDeadNumber = GetRandom (1, 3);
            sAnimationToPlay = "death" + iDeadNumber;
        }
        iCurrentState = (int)eState.Dead;
        currentAnimation = animation [sAnimationToPlay];
        animation.CrossFade (sAnimationToPlay);
        twSoundManager.StopSoundClimb ();
        twSoundManager.PlaySoundDeath ();
        iNbOfLaddersEntered = 0;
        bIsActivated = false;
        // trsfParent is never assigned for an enemy, so this detaches an enemy from its parent;
        // the player returns to its original parent.
        trsf.parent = trsfParent;
        StateMethod = Dead;
        if (!(IsTouchingTheGround ()) && aiEnnemy == null) {
            ApplyFall ();
        }
        bIsFiring = false;
        lanrorexWeaponManager.Fire (false);
        lanrorexParticle.CreateParticle (eParticleDead, trsf.position);
        // An enemy reports to AI_Ennemy; the player clears the shared alive flag.
        if (aiEnnemy != null) {
            aiEnnemy.UpdateStats ();
        } else {
            LANROREX_StaticFunctions.GetVariableStore ().bPlayerAlive = false;
        }
    }
    /// <summary>
    /// Does the steps of the dead state.
    /// </summary>
    private void Dead ()
    {
        // The player falls until it touches ground, while an enemy goes on directly. The collider
        // is then turned off, and ExitDead runs on every later frame.
        if (!IsTouchingTheGround () && aiEnnemy == null) {
            ApplyFall ();
        } else {
            DeactivateCollider (false);
            StateMethod = ExitDead;
        }
    }
    /// <summary>
    /// Exits the dead state.
    /// </summary>
    private void ExitDead ()
    {
        // For an enemy, CallBeforeDestroy runs from the frame the death clip stops, raising
        // bipedDead. Every ladder that was entered is told to forget this biped.
        iNbOfLaddersEntered = 0;
        if (!animation.isPlaying) {
            if (aiEnnemy != null) {
                CallBeforeDestroy ();
            }
        }
        foreach (AI_Ladder _ladder in lLadders) {
            _ladder.ForgetBiped ();
        }
    }
    /// <summary>
    /// Reanimates this biped.
    /// </summary>
    public void ReanimateBiped ()
    {
        // Brings the biped back. The state is set to Idle directly so EnterIdle runs next frame,
        // life is refilled, the weapon is stopped, the ladder count is cleared and the collider is
        // enabled. The player also gets its parent back, a reset weapon, a period of invincibility
        // and the alive flag; an enemy is reset through AI_Ennemy.
        bIsActivated = true;
        StateMethod = EnterIdle;
        iCurrentState = (int)eState.Idle;
        lanrorexLifeHandler.ResetLife ();
        lanrorexWeaponManager.Fire (false);
        iNbOfLaddersEntered = 0;
        DeactivateCollider (true);
        if (aiEnnemy == null) {
            trsf.parent = trsfParent;
            lanrorexWeaponManager.ResetWeapon ();
            StartCoroutine (BeInvincible ());
            LANROREX_StaticFunctions.GetVariableStore ().bPlayerAlive = true;
        } else {
            aiEnnemy.Reset ();
        }
    }
    /// <summary>
    /// Inform us that the biped is dead.
    /// </summary>
    protected override void CallBeforeDestroy ()
    {
        // Raises bipedDead after the base class handler, when anyone has subscribed.
        base.CallBeforeDestroy ();
        if (bipedDead != null) {
            bipedDead (this);
        }
    }
    /// <summary>
    /// Resets this biped.
    /// </summary>
    public override void Reset ()
    {
        // Resets the facing flag to its default before reanimating.
        bIsFaceToFront = true;
        ReanimateBiped ();
    }
    /// <summary>
    /// Freezes the current clip while the component is disabled; OnEnable sets the speed back to 1.
    /// </summary>
    private void OnDisable ()
    {
        if (currentAnimation != null) {
            currentAnimation.speed = 0;
        }
    }
    private void OnEnable ()
    {
        if (currentAnimation != null) {
            currentAnimation.speed = 1;
        }
    }
    /// <summary>
    /// Gets a value indicating whether this instance is facing right.
    /// </summary>
    /// <value><c>true</c> if this instance is facing right; otherwise, <c>false</c>.</value>
    public bool IsFaceToFront
    {
        get {
            return bIsFaceToFront;
        }
    }
    public int CurrentState
    {
        get {
            return iCurrentState;
        }
    }
    /// <summary>
    /// Setting this bypasses Fire and StopFire, so no clip change or burst reset happens.
    /// </summary>
    public bool IsFiring
    {
        get {
            return bIsFiring;
        }
        set {
            this.bIsFiring = value;
        }
    }
    /// <summary>
    /// Freezes or releases control. Every call goes through StopFire and zeroes both speeds; with
    /// false, Update's inactive branch holds the biped in idle or climb until it is called again
    /// with true.
    /// </summary>
    public void EnabledBiped (bool _isEnabled)
    {
        StopFire ();
        fCurrentSpeed = fCurrentVerticalSpeed = 0;
        bIsActivated = _isEnabled;
        bCanBeActivated = _isEnabled;
        if (!_isEnabled && iCurrentState == (int)eState.Climb) {
            twSoundManager.StopSoundClimb ();
        }
    }
    /// <summary>
    /// Each call adds the enemy, even if it is already present. If firing, fire is paused and
    /// remembered so it resumes when the list empties.
    /// </summary>
    public void AddTargetableEnnemy (AI_Biped _ennemy)
    {
        aiTargetableEnnemies.Add (_ennemy);
        if (bIsFiring) {
            StopFire ();
            bWasFiring = true;
        }
    }
    /// <summary>
    /// Removes one occurrence. When the list becomes empty and fire was held, firing restarts.
    /// </summary>
    public void RemoveTargetableEnnemy (AI_Biped _ennemy)
    {
        if (aiTargetableEnnemies.Contains (_ennemy)) {
            aiTargetableEnnemies.Remove (_ennemy);
        }
        if (aiTargetableEnnemies.Count == 0 && bWasFiring) {
            Fire ();
            bWasFiring = false;
        }
    }
    /// <summary>
    /// Adds the ladder to the list of entered ladders.
    /// </summary>
    /// <param name="_ladder">The ladder that has been entered.</param>
    public void EnterLadder (AI_Ladder _ladder)
    {
        // Ignored while inactive. Only the first overlapping ladder requests Climb; further
        // ladders just raise the count.
        if (!bIsActivated) {
            return;
        }
        iNbOfLaddersEntered++;
        if (iNbOfLaddersEntered == 1) {
            ChangeState ((int)eState.Climb);
        }
        lLadders.Add (_ladder);
    }
    /// <summary>
    /// Removes the ladder from the list of entered ladders.
    /// </summary>
    /// <param name="_ladder">The ladder that has been exited.</param>
    public void ExitLadder (AI_Ladder _ladder)
    {
        // Leaving the last ladder requests Air, which ends Climb through ExitClimb.
        iNbOfLaddersEntered--;
        if (iNbOfLaddersEntered == 0) {
            ChangeState ((int)eState.Air);
        }
        if (lLadders.Contains (_ladder)) {
            lLadders.Remove (_ladder);
        }
    }
    /// <summary>
    /// Determines whether this instance is moving.
    /// </summary>
    /// <returns><c>true</c> if this instance is moving; otherwise, <c>false</c>.</returns>
    public bool IsMoving ()
    {
        // Only the horizontal speed is checked, so a purely vertical ladder climb counts as not
        // moving.
        return fCurrentSpeed != 0;
    }
    /// <summary>
    /// Moves by v3JumpVector; if no collision below is reported, it then adds sideways speed in the
    /// facing direction until |x| reaches fMaxJumpLength, and gravity until the fall speed reaches
    /// twice fGravityForce. With the default of 18, one second of free fall from rest gives y =
    /// -18, and the cap near -36 comes after two seconds. Without a CharacterController no
    /// collision is ever reported, so this branch always runs.
    /// </summary>
    private void ApplyFall ()
    {
        CollisionFlags collisionFlags = Move (v3JumpVector * Time.smoothDeltaTime);
        if ((collisionFlags & CollisionFlags.Below) == 0) {
            float fCompletion = Mathf.Abs (v3JumpVector.x) / fMaxJumpLength;
            // The opposite-sign test lets a biped that turned around in the air build speed the
            // other way, even when |x| is already at the limit.
            if (fCompletion < 1 || Mathf.Sign (v3JumpVector.x) != Mathf.Sign (trsf.forward.x)) {
                v3JumpVector += trsf.forward * fCurrentSpeed * Time.smoothDeltaTime;
            }
            if (v3JumpVector.y > -fGravityForce * 2) {
                v3JumpVector += Vector3.down * fGravityForce * Time.smoothDeltaTime;
            }
        } else {
            // If the controller hits something below that IsGrounded does not count as ground, the
            // vector is applied once more through the transform.
            if (!IsGrounded ()) {
                trsf.Translate (v3JumpVector * Time.smoothDeltaTime);
            }
        }
    }
    /// <summary>
    /// Same horizontal handling as ApplyFall, but without gravity: the upward speed grows by 0.5
    /// per second until Jump sees it reach fRealMaxJumpHeight.
    /// </summary>
    private void ApplyJump ()
    {
        CollisionFlags collisionFlags = Move (v3JumpVector * Time.smoothDeltaTime);
        if ((collisionFlags & CollisionFlags.Below) == 0) {
            float fCompletion = Mathf.Abs (v3JumpVector.x) / fMaxJumpLength;
            if (fCompletion < 1 || Mathf.Sign (v3JumpVector.x) != Mathf.Sign (trsf.forward.x)) {
                v3JumpVector += trsf.forward * fCurrentSpeed * Time.smoothDeltaTime;
            }
        } else {
            if (!IsGrounded ()) {
                trsf.Translate (v3JumpVector * Time.smoothDeltaTime);
            }
        }
        v3JumpVector.y += 0.5f * Time.smoothDeltaTime;
    }
    /// <summary>
    /// True when the controller's last move touched something below, or when a 0.05-unit ray down
    /// from the center point hits the Environment layer.
    /// </summary>
    private bool IsTouchingTheGround ()
    {
        if (ccController != null) {
            if ((ccController.collisionFlags & CollisionFlags.CollidedBelow) != 0) {
                return true;
            }
        }
        if (Physics.Raycast (trPointToGroundCenter.position, -Vector3.up, 0.05f, iLayerMask)) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Side effect: resets v3MoveDirection to forward, then turns it along the surface when the
    /// back ray finds ground within 0.15 units. The tangent (normal.y, -normal.x) times forward.x
    /// follows the slope: a flat normal (0, 1) gives (forward.x, 0), and a normal of (-0.6, 0.8)
    /// when facing +x gives (0.8, 0.6), uphill. An enemy that is not ready counts as grounded.
    /// </summary>
    private bool IsGrounded ()
    {
        v3MoveDirection = trsf.forward;
        if (aiEnnemy != null && !aiEnnemy.bIsReady) {
            return true;
        }
        RaycastHit hit;
        if (Physics.Raycast (trPointToGroundBack.position, -Vector3.up, out hit, 0.15f, iLayerMask)) {
            Vector3 v3Normale = new Vector3 (hit.normal.y, -hit.normal.x, 0);
            v3MoveDirection = v3Normale * trsf.forward.x;
            return true;
        }
        // The last two rays also accept ground up to 0.7 units below the front point, or a wall
        // within 1 unit ahead of the back point.
        if (Physics.Raycast (trPointToGroundFront.position, -Vector3.up, 0.7f, iLayerMask)) {
            return true;
        }
        if (Physics.Raycast (trPointToGroundBack.position, trPointToGroundBack.forward, 1, iLayerMask)) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Looks 0.4 units below the center point; Air uses this to start the landing early.
    /// </summary>
    private bool IsGoingToTouchTheGround ()
    {
        if (Physics.Raycast (trPointToGroundCenter.position, -Vector3.up, 0.4f, iLayerMask)) {
            return true;
        }
        if (ccController != null) {
            if ((ccController.collisionFlags & CollisionFlags.CollidedBelow) != 0) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Determines whether this instance can stand up.
    /// </summary>
    /// <returns><c>true</c> if this instance can stand up; otherwise, <c>false</c>.</returns>
    public bool CanStandUp ()
    {
        // Only meaningful in low postures: any Environment hit within a full collider height above
        // either top point blocks standing. In every other state it returns false.
        if (iCurrentState == (int)eState.Crouch || iCurrentState == (int)eState.WalkLowered ||
            iCurrentState == (int)eState.Roll) {
            float fHeight = GetColliderHeight ();
            if (Physics.Raycast (trPointToTopBack.position, Vector3.up, fHeight, iLayerMask)) {
                return false;
            }
            if (Physics.Raycast (trPointToTopFront.position, Vector3.up, fHeight, iLayerMask)) {
                return false;
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// Determines whether this instance is stuck to a wall.
    /// </summary>
    /// <returns><c>true</c> if this instance is stuck to a wall; otherwise, <c>false</c>.</returns>
    public bool IsStuckToAWall ()
    {
        // Casts 1 unit forward from the shooting point of the current posture; DoFire stops the
        // weapon when this is true. Without both points it returns false.
        if (trPointToShootCrouched != null && trPointToShootStandUp != null) {
            if (iCurrentState == (int)eState.Crouch || iCurrentState == (int)eState.WalkLowered ||
                iCurrentState == (int)eState.Roll) {
                if (Physics.Raycast (trPointToShootCrouched.position, trPointToShootCrouched.forward, 1, iLayerMask)) {
                    return true;
                }
            } else {
                if (Physics.Raycast (trPointToShootStandUp.position, trPointToShootStandUp.forward, 1, iLayerMask)) {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Turns the character back by 180deg.
    /// </summary>
    public void TurnBack ()
    {
        // Spins 180° about y and flips the facing flag. On the ground the horizontal speed
        // restarts from 0; on a ladder it is negated instead.
        if (iCurrentState != (int)eState.Dead && bIsActivated) {
            trsf.Rotate (new Vector3 (0, 180, 0));
            bIsFaceToFront = !bIsFaceToFront;
            if (iCurrentState != (int)eState.Climb) {
                fCurrentSpeed = 0;
            } else {
                fCurrentSpeed *= -1;
            }
        }
    }
    /// <summary>
    /// Turns only when needed, so TurnBack's guards on Dead and activation still apply.
    /// </summary>
    public void LookRight ()
    {
        if (!IsFaceToFront) {
            TurnBack ();
        }
    }
    public void LookLeft ()
    {
        if (IsFaceToFront) {
            TurnBack ();
        }
    }
    /// <summary>
    /// Ignored while inactive or invincible. Blood and life loss come first; with lives left the
    /// hurt sound plays, otherwise death starts unless already dead. A non-big enemy with lives
    /// left, or the player with lives left, then enters Hit, and the player also becomes
    /// invincible. Hit is assigned directly, bypassing ChangeState, so it interrupts any state,
    /// Climb included.
    /// </summary>
    public override void TakeDamage (int _damage, Vector3 _damagePosition)
    {
        if (bIsActivated && !bIsInvincible) {
            lanrorexParticle.CreateParticle (eParticleBlood, _damagePosition);
            lanrorexLifeHandler.LoseLife (_damage);
            if (lanrorexLifeHandler.iRemainingLifes > 0) {
                twSoundManager.PlaySoundHurt ();
            } else if (iCurrentState != (int)eState.Dead) {
                StateMethod = EnterDead;
            }
            if (aiEnnemy != null) {
                aiEnnemy.HasBeenHurt (_damagePosition);
                if (!aiEnnemy.IsBig () && lanrorexLifeHandler.iRemainingLifes > 0) {
                    StateMethod = EnterHit;
                }
            } else if (lanrorexLifeHandler.iRemainingLifes > 0) {
                StateMethod = EnterHit;
                StartCoroutine (BeInvincible ());
            }
        }
    }
    /// <summary>
    /// Invincibility lasts iInvincibleTime whole seconds. The effect is parented to the biped so it
    /// follows; its emission stops afterwards, and DeactivateInvincibleParticle destroys the object
    /// 2 s later, letting particles already emitted fade.
    /// </summary>
    private IEnumerator BeInvincible ()
    {
        bIsInvincible = true;
        GameObject goParticle = lanrorexParticle.CreateParticle (eParticleInvincible, trsf.position);
        goParticle.particleEmitter.emit = true;
        goParticle.transform.parent = trsf;
        yield return new WaitForSeconds (iInvincibleTime);
        goParticle.particleEmitter.emit = false;
        StartCoroutine (DeactivateInvincibleParticle (goParticle));
        bIsInvincible = false;
    }
    private IEnumerator DeactivateInvincibleParticle (GameObject _goParticles)
    {
        yield return new WaitForSeconds (2.0f);
        Destroy (_goParticles);
    }
    /// <summary>
    /// Ignored while inactive or already firing. Firing starts only with an equipped weapon, while
    /// alive and with no enemy in melee reach; with enemies in reach, the request is remembered in
    /// bWasFiring for later.
    /// </summary>
    public void Fire ()
    {
        if (bIsActivated && !bIsFiring) {
            if (iCurrentState != (int)eState.Dead && lanrorexWeaponManager.HaveAnEquippedWeapon () &&
                aiTargetableEnnemies.Count == 0) {
                bIsFiring = true;
                ChangeAnimation ();
            } else {
                if (aiTargetableEnnemies.Count != 0) {
                    bWasFiring = true;
                }
            }
        }
    }
    /// <summary>
    /// Clears both fire flags and primes burst fire to start with a burst. For the player, the
    /// lowered-weapon pose waits one second in DropWeapon, restarted on every stop; it is started
    /// by name so it can be stopped by name. An enemy switches the clip at once.
    /// </summary>
    public void StopFire ()
    {
        if (bIsActivated) {
            bIsFiring = false;
            bWasFiring = false;
            lanrorexWeaponManager.Fire (false);
            bIsBursting = true;
            fCurrentTime = 0;
            if (aiEnnemy == null) {
                if (iCurrentState != (int)eState.Dead) {
                    if (bDroppingStarted) {
                        base.StopCoroutine ("DropWeapon");
                    }
                    StartCoroutine ("DropWeapon");
                }
            } else {
                ChangeAnimation ();
            }
        }
    }
    /// <summary>
    /// After one second, switches to the non-firing clip, unless StopFire restarted the wait first.
    /// </summary>
    private IEnumerator DropWeapon ()
    {
        bDroppingStarted = true;
        yield return new WaitForSeconds (1);
        bDroppingStarted = false;
        ChangeAnimation ();
    }
    /// <summary>
    /// Changes the animation while firing or not firing.
    /// </summary>
    private void ChangeAnimation ()
    {
        // Starting to fire swaps the clip instantly, while stopping crossfades over 0.3 s. The new
        // clip starts at the current clip's time, so walking or running keeps its step phase. An
        // empty name, which Dead yields from GetAnimationToPlay, changes nothing.
        float fCrossFadeTime = bIsFiring ? 0 : 0.3f;
        string sAnimationToPlay = GetAnimationToPlay ();
        if (sAnimationToPlay != string.Empty) {
            if (currentAnimation != null) {
                animation [sAnimationToPlay].time = animation [currentAnimation.name].time;
            }
            currentAnimation = animation [sAnimationToPlay];
            if (!bIsFiring) {
                animation.CrossFade (sAnimationToPlay, fCrossFadeTime);
            } else {
                animation.Play (sAnimationToPlay);
            }
        }
    }
    /// <summary>
    /// Change the direction in a ladder.
    /// </summary>
    /// <param name="_direction">The new direction.</param>
    public void ChangeClimbingDirection (Vector3 _direction)
    {
        // Called with directional input while climbing. A direction different from the last one
        // makes Climb crossfade a new clip. Each axis above 0.5 counts as full speed and smaller
        // values scale fClimbingSpeed, so 0.3 gives a target of 1.5. Upward input targets a
        // negative vertical speed because the climb direction's y is -1. Speeds ease by 1/150 and
        // 1/50 of the gap per call: from 0 toward -5, the first call gives -0.1.
        if (bIsActivated && iCurrentState == (int)eState.Climb) {
            if (v3EnteredDirection != _direction) {
                bDirectionChanged = true;
            }
            if ((Mathf.Sign (v3EnteredDirection.y) != Mathf.Sign (_direction.y)) &&
                (_direction.y != 0 && v3EnteredDirection.y != 0)) {
                fCurrentVerticalSpeed *= 1;
            }
            if (_direction.x == 0) {
                UpdateHorizontalSpeed (0, fClimbHCoef);
            } else {
                float fDirectionX = Mathf.Abs (_direction.x);
                if (fDirectionX > 0.5) {
                    fDirectionX = 1;
                }
                UpdateHorizontalSpeed (fClimbingSpeed * fDirectionX, fClimbHCoef);
            }
            if (_direction.y == 0) {
                UpdateVerticalSpeed (0, fClimbVCoef);
            } else if (_direction.y > 0) {
                float fDirectionY = Mathf.Abs (_direction.y);
                if (fDirectionY > 0.5) {
                    fDirectionY = 1;
                }
                UpdateVerticalSpeed (-fClimbingSpeed * fDirectionY, fClimbVCoef);
            } else {
                float fDirectionY = Mathf.Abs (_direction.y);
                if (fDirectionY > 0.5) {
                    fDirectionY = 1;
                }
                UpdateVerticalSpeed (fClimbingSpeed * fDirectionY, fClimbVCoef);
            }
            v3EnteredDirection = _direction;
        }
    }
    /// <summary>
    /// Makes the character climb faster on a ladder.
    /// </summary>
    public void TurboClimb ()
    {
        // Doubles a climb speed only when its size is between 1 and fClimbingSpeed, so repeated
        // calls stop once it exceeds fClimbingSpeed: 3 becomes 6 and then stays. Later
        // ChangeClimbingDirection calls ease it back toward the target.
        if (bIsActivated) {
            if ((fCurrentSpeed > 1) && (fCurrentSpeed <= fClimbingSpeed)) {
                fCurrentSpeed = fCurrentSpeed * 2;
            }
            if ((((fCurrentVerticalSpeed > 1) && (fCurrentVerticalSpeed <= fClimbingSpeed)) ||
                ((fCurrentVerticalSpeed < -1) && (fCurrentVerticalSpeed >= -fClimbingSpeed)))) {
                fCurrentVerticalSpeed = fCurrentVerticalSpeed * 2;
            }
        }
    }
    /// <summary>
    /// Moves the speed 1/_coefficent of the way to the target per call and snaps to the target once
    /// within 0.01. The step is per call, not per second, so how fast it eases depends on how often
    /// it runs.
    /// </summary>
    private void UpdateHorizontalSpeed (float _maxSpeed, float _coefficent)
    {
        if (fCurrentSpeed > _maxSpeed) {
            if (fCurrentSpeed - _maxSpeed < 0.01) {
                fCurrentSpeed = _maxSpeed;
            } else {
                fCurrentSpeed -= (fCurrentSpeed - _maxSpeed) / _coefficent;
            }
        } else {
            if (_maxSpeed - fCurrentSpeed < 0.01) {
                fCurrentSpeed = _maxSpeed;
            } else {
                fCurrentSpeed += (_maxSpeed - fCurrentSpeed) / _coefficent;
            }
        }
    }
    /// <summary>
    /// Same easing as UpdateHorizontalSpeed, applied to the vertical climb speed.
    /// </summary>
    private void UpdateVerticalSpeed (float _maxSpeed, float _coefficent)
    {
        if (fCurrentVerticalSpeed > _maxSpeed) {
            if (fCurrentVerticalSpeed - _maxSpeed < 0.01) {
                fCurrentVerticalSpeed = _maxSpeed;
            } else {
                fCurrentVerticalSpeed -= (fCurrentVerticalSpeed - _maxSpeed) / _coefficent;
            }
        } else {
            if (_maxSpeed - fCurrentVerticalSpeed < 0.01) {
                fCurrentVerticalSpeed = _maxSpeed;
            } else {
                fCurrentVerticalSpeed += (_maxSpeed - fCurrentVerticalSpeed) / _coefficent;
            }
        }
    }
    /// <summary>
    /// Without a CharacterController the transform is moved in world space and no collision flags
    /// are returned, so callers always see a free move.
    /// </summary>
    private CollisionFlags Move (Vector3 _direction)
    {
        if (ccController != null) {
            return ccController.Move (_direction);
        } else {
            trsf.Translate (_direction, Space.World);
            return 0;
        }
    }
    /// <summary>
    /// SimpleMove takes a speed; the fallback scales it by the frame time itself.
    /// </summary>
    private void SimpleMove (Vector3 _direction)
    {
        if (ccController != null) {
            ccController.SimpleMove (_direction);
        } else {
            trsf.Translate (_direction * Time.smoothDeltaTime, Space.World);
        }
    }
    /// <summary>
    /// Without a controller, only fCurrentSpeed on x is reported, with no vertical part and no sign
    /// taken from facing.
    /// </summary>
    public Vector3 GetVelocity ()
    {
        if (ccController != null) {
            return ccController.velocity;
        } else {
            return new Vector3 (fCurrentSpeed, 0, 0);
        }
    }
    /// <summary>
    /// Enables or disables whichever collider the biped uses.
    /// </summary>
    private void DeactivateCollider (bool _active)
    {
        if (ccController != null) {
            ccController.collider.enabled = _active;
        } else {
            collider.enabled = _active;
        }
    }
    private float GetColliderHeight ()
    {
        if (ccController != null) {
            return ccController.height;
        } else {
            return cCollider.height;
        }
    }
    /// <summary>
    /// Sets the z of all three movement vectors to -z, so each later move pushes the biped back
    /// toward the z = 0 plane; at z = 0.2 the vectors get z = -0.2.
    /// </summary>
    private void FixDirectionalVector ()
    {
        float fTrsfPositionZ = 0 - trsf.position.z;
        v3MoveDirection.z = fTrsfPositionZ;
        v3ClimbingDirection.z = fTrsfPositionZ;
        v3JumpVector.z = fTrsfPositionZ;
    }
    /// <summary>
    /// Gets a random number.
    /// </summary>
    /// <returns>The random number.</returns>
    /// <param name="_min">The minimum value.</param>
    /// <param name="_max">The maximum value.</param>
    private int GetRandom (int _min, int _max)
    {
        // Random.Range with ints excludes the upper bound, so the +1 makes _max reachable: (1, 4)
        // returns 1 to 4.
        return Random.Range (_min, _max + 1);
    }
    /// <summary>
    /// Lowering divides the collider height by 1.5 and raising multiplies it back, each time
    /// setting center.y to half the height so the bottom stays at local y = 0: a height of 1.8
    /// becomes 1.2 with a center of 0.6. bIsCrouched guards both directions, so repeated calls
    /// change nothing.
    /// </summary>
    private void ChangeCollider (bool _toLower)
    {
        if (_toLower) {
            if (!bIsCrouched) {
                if (ccController != null) {
                    Vector3 v3Center = ccController.center;
                    ccController.height /= 1.5f;
                    v3Center.y = ccController.height / 2;
                    ccController.center = v3Center;
                } else {
                    Vector3 v3Center = cCollider.center;
                    cCollider.height /= 1.5f;
                    v3Center.y = cCollider.height / 2;
                    cCollider.center = v3Center;
                }
                bIsCrouched = true;
            }
        } else {
            if (bIsCrouched) {
                if (ccController != null) {
                    Vector3 v3Center = ccController.center;
                    ccController.height *= 1.5f;
                    v3Center.y = ccController.height / 2;
                    ccController.center = v3Center;
                } else {
                    Vector3 v3Center = cCollider.center;
                    cCollider.height *= 1.5f;
                    v3Center.y = cCollider.height / 2;
                    cCollider.center = v3Center;
                }
                bIsCrouched = false;
            }
        }
    }
    public void PlayBigWeaponSound ()
    {
        twSoundManager.PlaySoundBigWeapon ();
    }
    /// <summary>
    /// Sets burst mode and its two phase lengths in seconds, which Update reads.
    /// </summary>
    public void InitFireData (bool _isBurstFire, float _timeByBurst, float _timeBetweenBursts)
    {
        bIsBurstFire = _isBurstFire;
        fTimeByBurst = _timeByBurst;
        fTimeBetweenBursts = _timeBetweenBursts;
    }
    /// <summary>
    /// Fires unless a wall is within reach. The weapon manager's result drives the pose: 1 plays
    /// the layer-2 firing overlay in Idle or Crouch when the base clip is at full weight (type 0
    /// for gun, otherwise rifle), and -1 asks ChangeAnimation to pick a new clip.
    /// </summary>
    private void DoFire ()
    {
        if (!IsStuckToAWall ()) {
            int iAnimationChanged = lanrorexWeaponManager.Fire (true);
            if (iAnimationChanged == 1) {
                if (iCurrentState == (int)eState.Idle) {
                    if (currentAnimation.weight == 1) {
                        if (lanrorexWeaponManager.GetWeaponType () == 0) {
                            animation.Play ("idle&gun");
                        } else {
                            animation.Play ("idle&rifle");
                        }
                    }
                } else if (iCurrentState == (int)eState.Crouch && currentAnimation.weight == 1) {

                    if (lanrorexWeaponManager.GetWeaponType () == 0) {
                        animation.Play ("crouch&gun");
                    } else {
                        animation.Play ("crouch&rifle");
                    }
                }
            } else if (iAnimationChanged == -1) {
                ChangeAnimation ();
            }
        } else {
            lanrorexWeaponManager.Fire (false);
        }
    }
    /// <summary>
    /// Picks the clip name from the state, the firing flag and, for several states, the weapon type
    /// (0 for gun, any other value for rifle). Climb clips follow the last direction from
    /// ChangeClimbingDirection, checking x first; Air clips switch to landing when ground is within
    /// 0.4 units. Dead has no case and yields an empty string.
    /// </summary>
    private string GetAnimationToPlay ()
    {
        int iWeaponType = lanrorexWeaponManager.GetWeaponType ();
        string sAnimationToPlay = string.Empty;
        switch (iCurrentState) {
        case (int)eState.Idle:
            if (bIsFiring) {
                if (iWeaponType == 0) {
                    sAnimationToPlay = "idle&gunidle";
                } else {
                    sAnimationToPlay = "idle&rifleidle";
                }
            } else {
                sAnimationToPlay = "idle";
            }
            break;
        case (int)eState.Walk:
            if (bIsFiring) {
                if (iWeaponType == 0) {
                    sAnimationToPlay = "walk&gun";
                } else {
                    sAnimationToPlay = "walk&rifle";
                }
            } else {
                sAnimationToPlay = "walk";
            }
            break;
        case (int)eState.Run:
            if (bIsFiring) {
                if (iWeaponType == 0) {
                    sAnimationToPlay = "run&gun";
                } else {
                    sAnimationToPlay = "run&rifle";
                }
            } else {
                sAnimationToPlay = "run";
            }
            break;
        case (int)eState.Crouch:
            if (bIsFiring) {
                if (iWeaponType == 0) {
                    sAnimationToPlay = "crouch&gunidle";
                } else {
                    sAnimationToPlay = "crouch&rifleidle";
                }
            } else {
                sAnimationToPlay = "idle crouch";
            }
            break;
        case (int)eState.Jump:
            if (bIsFiring) {
                sAnimationToPlay = "start jump&shoot";
            } else {
                sAnimationToPlay = "start jump";
            }
            break;
        case (int)eState.Roll:
            sAnimationToPlay = "roll";
            break;
        case (int)eState.Climb:
            if (bIsFiring) {
                if (v3EnteredDirection.x != 0) {
                    sAnimationToPlay = "climbing forward&shoot";
                } else if (v3EnteredDirection.y != 0) {
                    if (v3EnteredDirection.y > 0) {
                        sAnimationToPlay = "climbing up&shoot";
                    } else {
                        sAnimationToPlay = "climbing down&shoot";
                    }
                } else {
                    sAnimationToPlay = "climbing idle&shoot";
                }
            } else {
                if (v3EnteredDirection.x != 0) {
                    sAnimationToPlay = "climbing forward";
                } else if (v3EnteredDirection.y != 0) {
                    if (v3EnteredDirection.y > 0) {
                        sAnimationToPlay = "climbing up";
                    } else {
                        sAnimationToPlay = "climbing down";
                    }
                } else {
                    sAnimationToPlay = "climbing idle";
                }
            }
            break;
        case (int)eState.Air:
            if (bIsFiring) {
                if (IsGoingToTouchTheGround ()) {
                    sAnimationToPlay = "landing&shoot";
                } else {
                    sAnimationToPlay = "jump&shoot";
                }
            } else {
                if (IsGoingToTouchTheGround ()) {
                    sAnimationToPlay = "landing";
                } else {
                    sAnimationToPlay = "jump loop";
                }
            }
            break;
        case (int)eState.WalkLowered:
            if (bIsFiring) {
                if (iWeaponType == 0) {
                    sAnimationToPlay = "walkcrouch&gun";
                } else {
                    sAnimationToPlay = "walkcrouch&rifle";
                }
            } else {
                sAnimationToPlay = "walk crouch";
            }
            break;
        case (int)eState.CAC:
            if (bIsCrouched) {
                sAnimationToPlay = "cac crouch";
            } else {
                sAnimationToPlay = "cac";
            }
            break;
        case (int)eState.Hit:
            sAnimationToPlay = "hit";
            break;
        }
        return sAnimationToPlay;
    }
    /// <summary>
    /// Signature of the state methods held in StateMethod.
    /// </summary>
    private delegate void FState ();
}
