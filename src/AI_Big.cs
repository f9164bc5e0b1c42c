/*
 * Update drives this large enemy through the StateMethod delegate each frame, and switches to
 * EnterSpotted once it sees the player. When spotted, it walks toward the last seen position until
 * it is within fMinDistanceToPlayer. From there it either strikes in melee inside fDistanceToCAC
 * or shoots after a "start shoot" wind-up. Its walk and run directions are kept equal, so it never
 * moves faster when running.
 */
using UnityEngine;

public class AI_Big : AI_Ennemy
{
    float fAnimationTime;
    float fDistanceToCAC = 2.0f;
	
	void Start()
    {
        Init();
    }

    protected override void Init()
    {
        base.Init();

        v3DirectionRun = v3DirectionWalk;
        fAnimationTime = 0.0f;
    }

    void Update()
    {
        if (iabdCharacter.CurrentState != AI_States.DeadState)
        {
            // On lance la méthode de l'état courant
            StateMethod();

            // On check l'environnement 1 fois par intervalle de temps de fTimeBetweenRaycasts
            fCurrentTime += Time.smoothDeltaTime;
            // The timer resets to zero on the frame it reaches the interval. That zero is what
            // lets the next check pass, so CheckEnvironment runs once per interval rather than
            // every frame.
            if (fCurrentTime >= fTimeBetweenRaycasts)
                fCurrentTime = 0.0f;
            if (fCurrentTime == 0.0f && bIsReady)
                CheckEnvironment();

            if (iCurrentState != LANROREX_EnnemyState.SPOTTED && IsSeeingPlayer && bIsReady)
            {
                // SPOTTED
                // Le personnage est alerte, il voit le joueur, il tire dessus.
                bHasSpottedPlayer = true;
                StateMethod = EnterSpotted;
            }
        }
        else
        {
            animation.Stop("idle&rifle");
        }
    }

    protected override void EnterScene()
    {
        // Looking at its own position with z set to 0 turns it toward the z = 0 plane. It walks
        // until it is within 0.5 of that plane.
        Vector3 dirOfTravel = trsf.position;
        dirOfTravel.z = 0;
        trsf.LookAt(dirOfTravel);
        ControlMove(v3DirectionWalk);

        if (Mathf.Abs(trsf.position.z) < 0.5f)
        {
            ControlStop();
            StateMethod = ExitEnterScene;
        }
    }

    protected override void Spotted()
    {
        DispatchPlayerSpottedEvent();

        if (DistanceToTarget(v3LastPositionSeen) > fMinDistanceToPlayer)
        {
            if (!IsBlockedBySide)
                ControlMove(v3DirectionWalk);
            else
                ControlStop();
            ControlFire(false);

        }
        else
        {
            ControlStop();   
			
			if (!iabdCharacter.IsMoving()){
				if (DistanceToTarget(v3LastPositionSeen) > fDistanceToCAC){
					// A normalizedTime of 0 means the wind-up clip has not started, so it is
					// started here and EnterFire follows it. Otherwise the enemy goes straight to
					// Fire.
					if (animation["start shoot"].normalizedTime == 0.0){
						 animation.CrossFade("start shoot");
						StateMethod = EnterFire;
					}else{
							StateMethod = Fire;
						}
				}else{
					StateMethod = Fire;
				}
			}else{
					ControlFire(false);
			}
        }
        
        if (!IsSeeingPlayer)
        {
            StateMethod = ExitSpotted;
        }
    }
	
	protected virtual void EnterFire()
    {
		float ft_current = animation["start shoot"].normalizedTime;
		// fAnimationTime holds the previous frame's normalizedTime. The crossfade and sound
		// restart when the value has gone back, or on the first frame, when both are 0. At 0.85 of
		// the clip, firing begins.
		if(ft_current < fAnimationTime || (ft_current==fAnimationTime && fAnimationTime == 0.0f))
		{
			animation.CrossFade("start shoot");
			iabdCharacter.PlayBigWeaponSound();
		}
		
		fAnimationTime = ft_current;
		
		if (ft_current >= 0.85f)
		{
			ControlFire(true);
			fAnimationTime = 0.0f;
			StateMethod = Fire;
		}
    }

    protected virtual void Fire()
    {
		// Within 2 units it switches from shooting to the "cac" melee clip. The player takes 1
		// damage only on frames where that clip's normalizedTime reads 0.
		if (DistanceToTarget(v3LastPositionSeen) <= fDistanceToCAC){
			ControlFire(false);
			animation.Stop("idle&rifle");
			animation.CrossFade("cac");
			if (animation["cac"].normalizedTime == 0.0)
						scrptPlayer.TakeDamage(1, scrptPlayer.trsfCenter.position);
		}else{
			ControlFire(true);
			animation.CrossFade("start shoot");
			iabdCharacter.PlayBigWeaponSound();
		}

        if (!IsSeeingPlayer)
        {
            ControlFire(false);
			animation.Stop("idle&rifle");
            StateMethod = ExitSpotted;
        }
    }

    protected override void EnterPursuit()
    {
        iCurrentState = LANROREX_EnnemyState.PURSUIT;
        bHasSpottedPlayer = false;
        if (!IsBlockedBySide)
            ControlMove(v3DirectionWalk);
        else
            ControlStop();
        StateMethod = Pursuit;
    }

    protected override void Pursuit()
    {
        if (!IsBlockedBySide)
        {
            ControlMove(v3DirectionWalk);
        }
        else
        {
            ControlStop();
            StateMethod = ExitPursuit;
        }
        // Pursuit ends once x is strictly within 2 units of the last seen x, for example between 8
        // and 12 for a target at 10.
        if (trsf.position.x > v3LastPositionSeen.x - 2 &&
                    trsf.position.x < v3LastPositionSeen.x + 2)
        {
            StateMethod = ExitPursuit;
        }
    }

    protected override void EnterForsake()
    {
        iCurrentState = LANROREX_EnnemyState.FORSAKE;
        ControlStop();

        // The enemy stays stopped until fTimeStopped has built up. It then faces its first
        // position if that lies behind it and walks off.
        if (fCurrentTimeStopped < fTimeStopped)
            fCurrentTimeStopped += Time.smoothDeltaTime;
        else
        {
            if (IsTargetBehind(v3FirstPosition))
                TurnBackBiped();

            ControlMove(v3DirectionWalk);
            StateMethod = Forsake;
        }
    }

    protected override void TurnBackBiped()
    {
        iabdCharacter.TurnBack();
        // Both directions end as 0.4 times forward. Run is overwritten with walk so that the two
        // stay equal.
        v3DirectionRun = trsf.forward;
        v3DirectionWalk = v3DirectionRun * 0.4f;
        v3DirectionRun = v3DirectionWalk;
    }

    protected override void ResetState()
    {
		// In a fight, the wind-up state is set before base.ResetState runs.
		if (iCurrentState == LANROREX_EnnemyState.FIRE) // in Fight
            StateMethod = EnterFire;
        
        base.ResetState();
    }

    public override bool IsBig()
    {
        return true;
    }
}
