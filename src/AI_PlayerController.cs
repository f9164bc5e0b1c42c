using UnityEngine;

/// <summary>
/// Driver of the player biped: turns LANROREX_Input's events into the Control* calls, as
/// AI_Ennemy does for enemies from its own AI. The joystick sends both axes every frame,
/// horizontal first.
/// </summary>
public class AI_PlayerController : AI_BipedController
{
	//---------------------------------------------------------------------------------
	protected LANROREX_Input			scrptInput;
	// Below this vertical input the player crouches (or rolls, when running)
	private const float					fCrouchInput = -0.5f;
	//---------------------------------------------------------------------------------

	//---------------------------------------------------------------------------------
	private void Start()
	{
		Init();
	}
	//---------------------------------------------------------------------------------

	//---------------------------------------------------------------------------------
	protected override void Init()
	{
		base.Init();
		
		scrptInput = LANROREX_StaticFunctions.GetVariableStore().scrptInput;
		scrptInput.HorizontalMove += OnHorizontalMove;
		scrptInput.VerticalMove += OnVerticalMove;
		scrptInput.ActionButton += OnAction;
		scrptInput.ActionButtonRelease += OnActionRelease;
		scrptInput.FireButton += OnFire;
		scrptInput.StopFireButton += OnStopFire;
	}
	//---------------------------------------------------------------------------------

	//---------------------------------------------------------------------------------
	private bool IsClimbing()
	{
		return iabdCharacter.CurrentState == (int)AI_Biped.eState.Climb;
	}
	//---------------------------------------------------------------------------------

	//---------------------------------------------------------------------------------
	private void OnHorizontalMove(object _sender, LANROREX_EventArgs _args)
	{
		v3LastDirection.x = _args.direction.x;
		
		if(IsClimbing())
		{
			// On a ladder the biped moves where it faces; the speed comes with the vertical input
			if(v3LastDirection.x > 0.01f)
			{
				iabdCharacter.LookRight();
			}
			else if(v3LastDirection.x < -0.01f)
			{
				iabdCharacter.LookLeft();
			}
		}
		else if(Mathf.Abs(v3LastDirection.x) > 0.01f)
		{
			ControlMove(_args.direction);
		}
		else
		{
			ControlStop();
		}
	}
	//---------------------------------------------------------------------------------

	//---------------------------------------------------------------------------------
	private void OnVerticalMove(object _sender, LANROREX_EventArgs _args)
	{
		v3LastDirection.y = _args.direction.y;
		
		if(IsClimbing())
		{
			iabdCharacter.ChangeClimbingDirection(new Vector3(v3LastDirection.x, v3LastDirection.y, 0));
		}
		else if(v3LastDirection.y < fCrouchInput)
		{
			ControlCrouch();
		}
		else
		{
			// Letting the stick go up stands the player up again when there is headroom
			ControlStandUp();
		}
	}
	//---------------------------------------------------------------------------------

	//---------------------------------------------------------------------------------
	private void OnAction(object _sender)
	{
		// On a ladder the action climbs faster instead of jumping
		if(IsClimbing())
		{
			iabdCharacter.TurboClimb();
		}
		else
		{
			ControlAction();
		}
	}

	private void OnActionRelease(object _sender)
	{
		ControlEndAction();
	}

	private void OnFire(object _sender)
	{
		ControlFire(true);
	}

	private void OnStopFire(object _sender)
	{
		ControlFire(false);
	}
	//---------------------------------------------------------------------------------
}
