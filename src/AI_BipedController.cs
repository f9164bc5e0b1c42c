/*
 * Turns commands (move, stop, crouch, stand up, action, end action, fire) into state changes on
 * the AI_Biped component of the same GameObject. Start calls the virtual Init, which caches that
 * component, so no Control* method may run before Start. Each Control* method reads CurrentState
 * once and picks the next state with ChangeState. This class never calls them itself, so a
 * subclass drives them. ControlCrouch also reads v3LastDirection, which this class never assigns.
 */
using UnityEngine;

public class AI_BipedController : MonoBehaviour 
{
	//---------------------------------------------------------------------------------
	protected AI_Biped					iabdCharacter;
	/// <summary>
	/// Only its x component is read, by ControlCrouch, to choose between crouching and rolling
	/// while running.
	/// </summary>
	protected Vector3                   v3LastDirection;
	//---------------------------------------------------------------------------------
	
	//---------------------------------------------------------------------------------
	void Start()
	{
		Init();
	}
	//---------------------------------------------------------------------------------
	
	//---------------------------------------------------------------------------------
	protected virtual void Init()
	{
		// Init is virtual, so an override has to call base.Init or iabdCharacter stays null.
		iabdCharacter = GetComponent<AI_Biped>();
	}
	//---------------------------------------------------------------------------------
	
	//---------------------------------------------------------------------------------
	protected void ControlMove(Vector3 _direction)
	{
        // Only the x component matters, with a dead zone of ±0.01. Facing is corrected first, then
        // the magnitude picks walk or run: x = 0.5 gives WALK and x = 0.9 gives RUN.
        int iCurrentState = iabdCharacter.CurrentState;
        if (_direction.x > 0.01f)
        {
            // A rolling character keeps its facing, so pushing the other way does not
            // flip it.
            if(!iabdCharacter.IsFaceToFront && iCurrentState != AI_Biped.STATE_ROLL )
            {
                iabdCharacter.TurnBack();
            }
            if (iCurrentState != AI_Biped.STATE_CROUCH && iCurrentState != AI_Biped.STATE_CROUCH_MOVE && iCurrentState != AI_Biped.STATE_ROLL)
            {
                
                // Below 0.75 the character walks; from exactly 0.75 upward it runs.
                if (_direction.x < 0.75f)
                {
                    iabdCharacter.ChangeState(AI_Biped.STATE_WALK);
                }
                else
                {
                    iabdCharacter.ChangeState(AI_Biped.STATE_RUN);
                }
                
               
            }
            else
            {
                // Crouched or rolling characters only shuffle; here a roll also drops
                // into crouch move.
                iabdCharacter.ChangeState(AI_Biped.STATE_CROUCH_MOVE);
            }
        }
        else if(_direction.x < -0.01f)
        {
            // Mirror of the positive branch: the character turns away from the front unless it is
            // rolling.
            if (iabdCharacter.IsFaceToFront && iCurrentState != AI_Biped.STATE_ROLL)
            {
                iabdCharacter.TurnBack();
            }
            if (iCurrentState != AI_Biped.STATE_CROUCH && iCurrentState != AI_Biped.STATE_CROUCH_MOVE && iCurrentState != AI_Biped.STATE_ROLL)
            {
                // Negative side: x = -0.5 walks, while x = -0.75 or lower runs.
                if (_direction.x > -0.75f)
                {
                    iabdCharacter.ChangeState(AI_Biped.STATE_WALK);
                }
                else
                {
                    iabdCharacter.ChangeState(AI_Biped.STATE_RUN);
                }
            }
            else
            {
                iabdCharacter.ChangeState(AI_Biped.STATE_CROUCH_MOVE);
            }
        }
        else
        {
            Debug.Log("ACTIVATED : " + iabdCharacter.bIsActivated);
            if (iabdCharacter.CurrentState != AI_Biped.STATE_RUN)
            {
                iabdCharacter.ChangeState(AI_Biped.STATE_RUN);
            }
        }
	}
	//---------------------------------------------------------------------------------
	
	//---------------------------------------------------------------------------------
	protected void ControlStop()
	{
		// Settles into a resting posture that matches the current one. Both crouch states end in
		// CROUCH, a roll ends in STAND or CROUCH depending on headroom, and any other state goes
		// to STAND.
		int iCurrentState = iabdCharacter.CurrentState;
		if(iCurrentState == AI_Biped.STATE_CROUCH || iCurrentState == AI_Biped.STATE_CROUCH_MOVE)
		{
			iabdCharacter.ChangeState(AI_Biped.STATE_CROUCH);
		}
        else if (iCurrentState == AI_Biped.STATE_ROLL)
        {
            // Leaving a roll falls back to crouch when there is no headroom to stand.
            if (iabdCharacter.CanStandUp())
            {
                iabdCharacter.ChangeState(AI_Biped.STATE_STAND);
            }
            else
            {
                iabdCharacter.ChangeState(AI_Biped.STATE_CROUCH);
            }
        }
		else
		{
			iabdCharacter.ChangeState(AI_Biped.STATE_STAND);
		}
	}
	//---------------------------------------------------------------------------------
	
	//---------------------------------------------------------------------------------
	protected void ControlCrouch()
	{
		// STAND, WALK, CAC and ROLL drop into CROUCH, and RUN may become a roll. Every other state
		// is left alone, including both crouch states.
		int iCurrentState = iabdCharacter.CurrentState;
		if(iCurrentState == AI_Biped.STATE_STAND || iCurrentState == AI_Biped.STATE_WALK || iCurrentState == AI_Biped.STATE_CAC || iCurrentState == AI_Biped.STATE_ROLL)
		{
            if (iCurrentState != AI_Biped.STATE_CROUCH_MOVE)
            {
                iabdCharacter.ChangeState(AI_Biped.STATE_CROUCH);
            }
        }
        else if(iCurrentState == AI_Biped.STATE_RUN)
        {
            // Crouching while running only becomes a roll when the last direction held is
            // strong, above 0.8; v3LastDirection is written by subclasses.
            if (Mathf.Abs(v3LastDirection.x) > 0.8f)
            {
                iabdCharacter.ChangeState(AI_Biped.STATE_ROLL);
            }
        }
	}
	//---------------------------------------------------------------------------------
	
	//---------------------------------------------------------------------------------
	protected bool ControlStandUp()
	{
		// Returns true only when the character actually switched to STAND. It returns false when
		// the character is not crouching or rolling, or when CanStandUp refuses.
		int iCurrentState = iabdCharacter.CurrentState;
		if(iCurrentState == AI_Biped.STATE_CROUCH || iCurrentState == AI_Biped.STATE_CROUCH_MOVE  || iCurrentState == AI_Biped.STATE_ROLL)
		{
			if(iabdCharacter.CanStandUp())
		    {
				iabdCharacter.ChangeState(AI_Biped.STATE_STAND);
				return true;
			}
		}
		return false;
	}
	//---------------------------------------------------------------------------------
	
	//---------------------------------------------------------------------------------
	protected void ControlAction()
	{
		// The action input jumps from any state except the crouch states and ROLL.
		int iCurrentState = iabdCharacter.CurrentState;
		// While crouched, the action input rolls instead of jumping; during a roll it is ignored.
		if(iCurrentState == AI_Biped.STATE_CROUCH || iCurrentState == AI_Biped.STATE_CROUCH_MOVE)
		{
            iabdCharacter.ChangeState(AI_Biped.STATE_ROLL);
            return;
		}
        else if(iCurrentState == AI_Biped.STATE_ROLL)
        {
            return;
        }
		iabdCharacter.ChangeState(AI_Biped.STATE_JUMP);
	}
	//---------------------------------------------------------------------------------
	
	protected void ControlEndAction()
	{
		// Releasing the action cuts a jump short through StopJump; in any other state it does
		// nothing.
		if(iabdCharacter.CurrentState == AI_Biped.STATE_JUMP)
		{
			iabdCharacter.StopJump();
		}
	}
	//---------------------------------------------------------------------------------
	
	//---------------------------------------------------------------------------------
	protected void ControlFire(bool _isFiring)
	{
		// Forwards the held state of the fire input on every call: true starts firing and false
		// stops it.
		if(_isFiring)
		{
			iabdCharacter.Fire();
		}
		else
		{
			iabdCharacter.StopFire();
		}
	}
	//---------------------------------------------------------------------------------
}
