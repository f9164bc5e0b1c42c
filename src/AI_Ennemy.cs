/*
 * Drives an enemy that moves along x in the z=0 plane through a delegate state machine. Update
 * runs the current StateMethod every frame, and each state swaps it for the next, usually through
 * an Enter step that records iCurrentState and does one-time setup. Perception is periodic:
 * CheckEnvironment raycasts for holes, obstacles and the player, and Patrol, Spotted and Pursuit
 * steer by those flags until the next check. While in Spotted the enemy raises playerSpotted every
 * frame, and it raises playerLost when its own pursuit ends; PlayerSpotted and PlayerLost let
 * outside code push it into Pursuit or Forsake.
 */
using UnityEngine;

/// <summary>
/// Raised with the enemy that saw the player and the position where it last saw the player.
/// </summary>
public delegate void PlayerSpotted(AI_Ennemy scrptSpottedEnnemy, Vector3 v3LastPosition);

/// <summary>
/// Raised when an enemy ends its pursuit; it carries only the enemy.
/// </summary>
public delegate void PlayerLost(AI_Ennemy scrptSpottedEnnemy);

public class AI_Ennemy : AI_BipedController
{
	
#region INITIALIZATION
    //################################## PROTECTED FIELDS #####################################
    //delegate type for the states
    protected delegate void FState();

    //delegate for the current state
    protected FState StateMethod;

    // Layers
    protected int iPlayerLayer;
    protected int iEnnemyLayerMask;
    protected int iEnvironmentLayerMask;
    protected int iPlayerLayerMask;
    protected int iCheckingLayerMask;


    //##################################### PUBLIC FIELDS #####################################
    //Positions check
    public Transform trPointHoleCheck;
    public Transform trPointCheckSide;
    public Transform trPointCheckPlayer;
	//Check time
	public float fMinDistanceToPlayer = 5.0f;
    /// <summary>
    /// Seconds between environment checks in Update; the perception flags keep their last values in
    /// between, so at 5 the enemy can react to the player up to five seconds late.
    /// </summary>
    public float fTimeBetweenRaycasts = 5.0f;

    //PATROL STATE ATTRIBUTES
    public float fMaxWalkingTime;
        protected float fCurrentWalkingTime;
        protected Vector3 v3DirectionWalk;
        protected Vector3 v3DirectionRun;

    //STOP STATE ATTRIBUTES
    public float fTimeStopped;
        protected float fCurrentTimeStopped;

    //SPOTTED STATE
    protected Vector3 v3LastPositionSeen;
    protected float fDistanceToTarget;
    protected bool bHasSpottedPlayer;

    //Check by the bud
    protected int iCurrentState;
    protected Transform trsf;
        protected Vector3 v3FirstPosition;
        protected Quaternion qFirstRotation;

    //Fire stats
    public float fTimeByBurst, fTimeBetweenBursts;
        protected float fCurrentTime;

    //Raycast checks
    protected bool IsSeeingPlayer, IsBlockedBySide, IsFacingAHole, IsFacingAnObstacle;

    //################################ VARIABLE STORE ELEMENTS ################################
    //Variable store
    protected LANROREX_VariableStore lanrorexVariableStore;
    // Player information
    protected AI_Biped scrptPlayer;
    protected Transform trPlayerTransform;

    //Weapon Manager
    protected LANROREX_WeaponManager lanrorexWeaponManager;
        protected int iKindOfWeapon;
        public LANROREX_PoolManager.eObjectInPool defaultWeapon;

    //################################# PRIVATE VARIABLES #####################################
    protected float fGroundPosition;
    /// <summary>
    /// False during the intro walk-in; until it is true, Update makes no environment checks and
    /// never enters Spotted.
    /// </summary>
    public bool bIsReady;


    //################################ PROTECTED METHODS ######################################
    protected override void Init()
	{
		base.Init();

		//Gather references to all the important game actors
		iCurrentState = -1;
		
		iPlayerLayer = LayerMask.NameToLayer("Player");
        iEnnemyLayerMask = 1 << LayerMask.NameToLayer("Enemy");
        iEnvironmentLayerMask = 1 << LayerMask.NameToLayer("Environment");
        iPlayerLayerMask = 1 << iPlayerLayer;

        // Line-of-sight rays hit only walls and the player, so another enemy in between never
        // hides the player; the environment mask is widened to enemies only on the next line, so
        // the order of these two lines matters.
        iCheckingLayerMask = iEnvironmentLayerMask | iPlayerLayerMask;
        // From here on, side, hole and ground rays treat other enemies like walls.
        iEnvironmentLayerMask = iEnvironmentLayerMask | iEnnemyLayerMask;

        trsf = gameObject.transform;
        lanrorexVariableStore = LANROREX_StaticFunctions.GetVariableStore();
        scrptPlayer = lanrorexVariableStore.scrptPlayer;
        // The sight ray aims at the player's shoulders, not at its root.
        trPlayerTransform = scrptPlayer.trShoulders;
        lanrorexWeaponManager = GetComponent<LANROREX_WeaponManager>();

        iKindOfWeapon = lanrorexWeaponManager.GetWeaponType();

        //Set "default" values for variables
        bHasSpottedPlayer = false;
        IsSeeingPlayer = false;
        IsBlockedBySide = false;
        IsFacingAHole = false;
        IsFacingAnObstacle = false;

        fCurrentTime = 0.0f;
        fCurrentTimeStopped = 0.0f;

        qFirstRotation = trsf.localRotation;

        v3DirectionRun = trsf.forward;
        // Walking uses 40% of the running vector; the same ratio is recomputed wherever the facing
        // changes.
        v3DirectionWalk = v3DirectionRun * 0.4f;

        //Instantiate it's default weapon by pool manager
        AI_GameElement gameElement = lanrorexVariableStore.scrptPoolManager.GetObject(defaultWeapon);
        // The pooled weapon is activated before the weapon manager takes it.
        gameElement.gameObject.SetActiveRecursively(true);
        lanrorexWeaponManager.PickWeapon(gameElement.gameObject);
        
		// A zero fTimeByBurst leaves the burst fire data unset.
		if(fTimeByBurst != 0)
        	iabdCharacter.InitFireData(true, fTimeByBurst, fTimeBetweenBursts);
		
		//Select the initial behaviour
		if(Mathf.Abs(trsf.position.z) > 0.5f) //Intro
		{
		
			// Spawned more than 0.5 off the z=0 plane: walk in first and stay unready until
			// ExitEnterScene.
			bIsReady = false;
			
			StateMethod = EnterEnterScene;
		}
		else
		{
			// Already on the plane: the current position becomes the anchor that Forsake returns
			// to.
			bIsReady = true;
			
			v3FirstPosition = trsf.position;
			
			StateMethod = EnterPatrol;
		}
	
        // Snaps onto ground found within 2 units below the side check point; with no hit, the
        // position is kept.
        PlaceToGround();
	}

    private void Start()
    {
        Init();
    }

#endregion
	
#region UPDATE
    //####################################### METHODS #########################################
    private void Update()
    {
        StateMethod();

        // fCurrentTime counts up to fTimeBetweenRaycasts and wraps to exactly zero, and only that
        // frame runs CheckEnvironment; with 5 seconds at 60 frames a second, the check runs about
        // once every 300 frames.
        fCurrentTime += Time.smoothDeltaTime;

        if (fCurrentTime >= fTimeBetweenRaycasts)
        {
            fCurrentTime = 0.0f;
        }

        if (fCurrentTime == 0)
        {
			if(bIsReady)
            	CheckEnvironment();
        }

        // Any state but Spotted is interrupted once the last check saw the player; this runs after
        // StateMethod, so the new Enter step executes on the next frame.
        if (iCurrentState != LANROREX_EnnemyState.SPOTTED)
        {
			if(IsSeeingPlayer)
			{
            	if(bIsReady)
				{
	                bHasSpottedPlayer = true;
 	               StateMethod = EnterSpotted;
				}
			}
        }
    }
#endregion
	
#region BEHAVIOURS
	//STATE 0 - INTRO
    protected virtual void EnterEnterScene()
    {
        iCurrentState = LANROREX_EnnemyState.ENTERSCENE;

        //So the AI will stay still before running
        Vector3 dirOfTravel = trsf.position;
        // Looking at the same point with z set to 0 turns the enemy toward the play plane.
        dirOfTravel.z = 0;

        iabdCharacter.ChangeState(AI_Biped.STATE_STAND);
        trsf.LookAt(dirOfTravel);

        StateMethod = EnterScene;
    }

    protected virtual void EnterScene()
    {
        Vector3 dirOfTravel = trsf.position;
        dirOfTravel.z = 0;

        trsf.LookAt(dirOfTravel);
        // v3DirectionRun still holds the forward vector taken in Init, not the new facing.
        ControlMove(v3DirectionRun);

        // Within 0.1 of the plane it stops; ExitEnterScene then snaps z to exactly 0.
        if (Mathf.Abs(trsf.position.z) < 0.1f)
        {
            ControlStop();
            StateMethod = ExitEnterScene;
        }
    }

    protected virtual void ExitEnterScene()
    {
        // Restores the spawn rotation, so the directions are recomputed from the original facing
        // rather than from the look toward the plane.
        trsf.localRotation = qFirstRotation;
        v3DirectionRun = trsf.forward;
        v3DirectionWalk = v3DirectionRun * 0.4f;

        trsf.position = new Vector3(trsf.position.x, trsf.position.y, 0);

        //Stock the initial position
        v3FirstPosition = trsf.position;
		
		bIsReady = true;
		
		StateMethod = EnterStop;
    }

    //STATE 1 - PATROL
    protected virtual void EnterPatrol()
    {
        iCurrentState = LANROREX_EnnemyState.PATROL;

        // A fresh check at the start of every patrol leg, so a wall ahead ends the leg at once.
        CheckEnvironment();

        fCurrentWalkingTime = 0.0f;

        StateMethod = Patrol;
    }

    protected virtual void Patrol()
    {
        // Walks for fMaxWalkingTime seconds; Stop then waits and ExitStop turns around, so the
        // enemy paces back and forth over the same stretch.
        if (fCurrentWalkingTime < fMaxWalkingTime)
        {
            ControlMove(v3DirectionWalk);
            fCurrentWalkingTime += Time.smoothDeltaTime;
        }
        else
        {
            StateMethod = EnterStop;
        }

        // Tested after the timer, so being blocked wins in the same frame; it reflects only the
        // last CheckEnvironment.
        if (IsBlockedBySide)
            StateMethod = EnterStop;
    }

    //STATE 2 - STOP
    protected virtual void EnterStop()
    {
        iCurrentState = LANROREX_EnnemyState.STOP;
        fCurrentTimeStopped = 0.0f;

        ControlStop();

        StateMethod = Stop;
    }

    protected virtual void Stop()
    {
        // Called every frame to keep the biped still while waiting.
        ControlStop();

        if (fCurrentTimeStopped < fTimeStopped)
        {
            fCurrentTimeStopped += Time.smoothDeltaTime;
        }
        else
        {
            StateMethod = ExitStop;
        }
    }

    protected virtual void ExitStop()
    {
        TurnBackBiped();
        StateMethod = EnterPatrol;
    }

    //STATE 3 - SPOTTED
    protected virtual void EnterSpotted()
    {       
        iCurrentState = LANROREX_EnnemyState.SPOTTED;

        if(IsTargetBehind(v3LastPositionSeen))
            TurnBackBiped();

        bHasSpottedPlayer = true;

        StateMethod = Spotted;
    }

    protected virtual void Spotted()
    {
        // Listeners get the last seen position every frame while in this state.
        DispatchPlayerSpottedEvent();

        // Beyond fMinDistanceToPlayer it closes in without firing; within it, it stands still and
        // fires only when the vertical gap to the check point is under 5, so a player on another
        // floor is not shot at.
        if (DistanceToTarget(v3LastPositionSeen) > fMinDistanceToPlayer)
        {
            if (!IsBlockedBySide)
            {
                ControlMove(v3DirectionRun);
            }
            else
            {
                ControlStop(); 
            }

            ControlFire(false);
        }
        else
        {
            ControlStop();
            //Check if player is on the same height to only shoot him if he is
            if (Mathf.Abs(v3LastPositionSeen.y -
                         trPointCheckPlayer.position.y) < 5.0f)
            {
                ControlFire(true);
            }
            else
                ControlFire(false);
        }

        if (!IsSeeingPlayer)
            StateMethod = ExitSpotted;
    }

    protected virtual void ExitSpotted()
    {
        ControlFire(false);
        StateMethod = EnterPursuit;
    }

    //STATE 4 - PURSUIT
    protected virtual void EnterPursuit()
    {
        iCurrentState = LANROREX_EnnemyState.PURSUIT;
        // Cleared so that PlayerSpotted and PlayerLost calls from outside can retarget this enemy
        // during and after the pursuit.
        bHasSpottedPlayer = false;

        if (!IsBlockedBySide)
        {
            ControlMove(v3DirectionRun);
        }
        else
        {
            ControlStop();
        }

        StateMethod = Pursuit;
    }

    protected virtual void Pursuit()
    {
        if (!IsBlockedBySide)
        {
            ControlMove(v3DirectionRun);
        }
        else
        {
            ControlStop();
            StateMethod = ExitPursuit;
        }

        // Pursuit ends within 2 units in x of the last seen position: for x 10 that means strictly
        // between 8 and 12; y and z are ignored.
        if (trsf.position.x > (v3LastPositionSeen.x - 2))
        {
            if (trsf.position.x < (v3LastPositionSeen.x + 2))
            {
                StateMethod = ExitPursuit;
            }
        }
    }

    protected virtual void ExitPursuit()
    {
        v3LastPositionSeen = Vector3.zero;
        fCurrentTimeStopped = 0.0f;
        StateMethod = EnterForsake;

        // Raised only when this enemy ends its own pursuit, not when PlayerLost sends it to
        // Forsake.
        if (playerLost != null)
        {
            playerLost(this);
        }
    }

    //STATE 5 - FORSAKE
    protected virtual void EnterForsake()
    {
        // Stays in EnterForsake every frame as a wait of fTimeStopped seconds, then turns toward
        // v3FirstPosition if it is behind and sets off.
        iCurrentState = LANROREX_EnnemyState.FORSAKE;

        ControlStop();

        if (fCurrentTimeStopped < fTimeStopped)
        {
            fCurrentTimeStopped += Time.smoothDeltaTime;
        }
        else
        {
            if (IsTargetBehind(v3FirstPosition))
                TurnBackBiped();

            ControlMove(v3DirectionRun);
            StateMethod = Forsake;
        }
    }

    protected virtual void Forsake()
    {
        // Only watches for arrival within 2 units in x of the anchor; the patrol cycle then
        // restarts through EnterStop.
        if (trsf.position.x > (v3FirstPosition.x - 2))
        {
            if (trsf.position.x < (v3FirstPosition.x + 2))
            {
                StateMethod = EnterStop;
            }
        }
    }
#endregion

#region PUBLIC METHODS
    //################################# PUBLIC METHODS ########################################
    public event PlayerSpotted playerSpotted;

    public event PlayerLost playerLost;

    private void OnEnable()
    {
        // Init sets -1 until the first Enter step runs; once a state has been entered, re-enabling
        // reruns that state's Enter step so its setup is applied again.
        if(iCurrentState != -1)
            ResetState();
    }

    public void PlayerSpotted(Vector3 _position)
    {
        // Ignored while this enemy has spotted the player itself; otherwise it pursues the given
        // position.
        if (!bHasSpottedPlayer)
        {
            v3LastPositionSeen = _position;
            StateMethod = EnterPursuit;

            if(IsTargetBehind(v3LastPositionSeen))
                TurnBackBiped();
        }
    }

    public void PlayerLost()
    {
        // Same guard: an enemy that has spotted the player keeps fighting instead of giving up.
        if (!bHasSpottedPlayer)
        {
            v3LastPositionSeen = Vector3.zero;
            fCurrentTimeStopped = 0.0f;
            StateMethod = EnterForsake;
        }
    }
#endregion

#region HELPING METHODS
	//############################# PROTECTED HELPING METHODS #################################
    protected void DispatchPlayerSpottedEvent()
    {
        if (playerSpotted != null)
        {
            playerSpotted(this, v3LastPositionSeen);
        }
    }

    protected virtual void TurnBackBiped()
    {
        iabdCharacter.TurnBack();

        v3DirectionRun = trsf.forward;
        v3DirectionWalk = v3DirectionRun * 0.4f;
    }

    protected virtual bool CheckPlayerPresence()
    {
        RaycastHit hit;
        // The ray aims from the check point at the shoulders, but its length is measured from the
        // enemy's own position.
        Vector3 playerPosition = trPlayerTransform.position;

        bool behind = IsTargetBehind(playerPosition);
        float distanceToPlayer = DistanceToTarget(playerPosition);
        Vector3 directionnalVector = GetDirectionnalVector(trPointCheckPlayer.position, playerPosition);

        // The first wall or player hit decides, so a wall in between gives false; there is no
        // facing test, so a player behind is seen too and the enemy turns around.
        if (Physics.Raycast(trPointCheckPlayer.position, directionnalVector, out hit, distanceToPlayer, iCheckingLayerMask))
        {
            GameObject objHited = hit.collider.gameObject;

            if (objHited.tag == "Player")
            {
                // Records the position of the hit transform, not the shoulders.
                v3LastPositionSeen = hit.transform.position;

                if (behind)
                    TurnBackBiped();

                return true;
            }
        }

        return false;
    }

    protected float DistanceToTarget(Vector3 _target)
    {
        return Vector3.Distance(trsf.position, _target);
    }

    protected Vector3 GetDirectionnalVector(Vector3 _origin, Vector3 _target)
    {
        Vector3 directionnalVector =
            new Vector3(_target.x - _origin.x,
            _target.y - _origin.y,
            _target.z - _origin.z);

        return directionnalVector;
    }

    protected virtual bool GetBlockedBySide()
    {
        // Blocked if anything in the environment or enemy layers lies within 2 units ahead of the
        // side check point.
        if (Physics.Raycast(trPointCheckSide.position, trPointCheckSide.forward, 2f, iEnvironmentLayerMask))
        {
            return true;
        }

        return false;
    }

    protected virtual bool GetBlockedByHole()
    {
        RaycastHit hit;

        // Looks 0.85 units down from the hole check point; only a surface whose normal has y above
        // 0.95 (a slope under about 18 degrees) counts as walkable, and a miss or a steeper
        // surface counts as a hole.
        if (Physics.Raycast(trPointHoleCheck.position, -trPointHoleCheck.up, out hit, 0.85f, iEnvironmentLayerMask))
        {
            if (hit.normal.y > 0.95f)
            {
                return false;
            }

            return true;
        }

        return true;
    }

    protected bool IsTargetBehind(Vector3 _destination)
    {
        // Decides on x only, one walk step ahead: facing +x with a 0.4 step at x 0, a target at -5
        // gives 5 < 5.4 and 5 > 0.4, so it is behind; one at 5 gives 5 >= 4.6, not behind; one at
        // -0.2 is within a step, not behind.
        Vector3 position = trsf.position + v3DirectionWalk;

        float ref1 = trsf.position.x - _destination.x;
        float ref2 = position.x - _destination.x;

        if (Mathf.Abs(ref1) >= Mathf.Abs(ref2))
            return false;

        if (Mathf.Abs(ref1) <= Mathf.Abs(v3DirectionWalk.x))
            return false;

        return true;
    }

    protected void CheckEnvironment()
    {
        IsFacingAHole = GetBlockedByHole();
        IsFacingAnObstacle = GetBlockedBySide();
        // A hole and an obstacle both block movement; AI_Ennemy2 also reads IsFacingAnObstacle on
        // its own.
        IsBlockedBySide = IsFacingAnObstacle || IsFacingAHole;

        IsSeeingPlayer = CheckPlayerPresence();
    }

    public void HasBeenHurt(Vector3 _position)
    {
        // Turns to face where the damage came from when that point is behind.
        if(IsTargetBehind(_position))
            TurnBackBiped();
    }
	
	protected virtual void ResetState()
	{
        // Jumps to the Enter step of the saved state; any other value, such as -1, leaves
        // StateMethod as it is.
        switch (iCurrentState)
        {
            case LANROREX_EnnemyState.ENTERSCENE:
                StateMethod = EnterEnterScene;
				break;
			case LANROREX_EnnemyState.PATROL:
                StateMethod = EnterPatrol;
				break;
			case LANROREX_EnnemyState.STOP:
                StateMethod = EnterStop;
				break;
			case LANROREX_EnnemyState.SPOTTED:
                StateMethod = EnterSpotted;
				break;
			case LANROREX_EnnemyState.PURSUIT:
                StateMethod = EnterPursuit;
				break;
			case LANROREX_EnnemyState.FORSAKE:
                StateMethod = EnterForsake;
				break;
		default:
			break;
		}
	}
#endregion

#region PUBLIC_HELPING_METHODS
    //############################### PUBLIC HELPING METHODS ##############################
    private void PlaceToGround()
    {
        RaycastHit hit;

        if (Physics.Raycast(trPointCheckSide.position, -trPointCheckSide.up, out hit, 2f, iEnvironmentLayerMask))
        {
            trsf.position = hit.point;
        }
    }	
	
	public virtual bool IsBig()
	{
		return false;
	}

    protected int GetRandom(int _min, int _max)
    {
        // Random.Range with ints excludes the maximum, so the +1 makes _max reachable:
        // GetRandom(0, 1) yields 0 or 1.
        return Random.Range(_min, (_max + 1));
    }

    public void UpdateStats()
    {
        LANROREX_VariableStore scrptVariableStore = LANROREX_StaticFunctions.GetVariableStore();
        // Counts one enemy kill in the shared stats.
        scrptVariableStore.scrptStat.AddEnemyKilled();
    }
#endregion

#region RESET
    //########################################## RESET #####################################
    public virtual void Reset()
    {
        // Reruns all of Init, including taking a fresh default weapon from the pool and choosing
        // the intro or patrol start from the current z.
        Init();

        ControlFire(false);
    }
#endregion
}
