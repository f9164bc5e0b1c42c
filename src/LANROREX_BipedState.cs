/*
 * Integer codes for biped states, numbered 0 to 11; the life handler passes DEAD (9) to
 * AI_Biped.ChangeState on death.
 */
using UnityEngine;

public class LANROREX_BipedState 
{
	public const int	IDLE			= 0;
	public const int	WALKING		 	= 1;
	public const int 	RUNNING 		= 2;
	public const int 	JUMPING 		= 3;
	public const int 	CROUCHED		= 4;
	public const int 	ROLLING			= 5;
	public const int 	CLIMBING		= 6;
	public const int	IN_THE_AIR		= 7;
	public const int	WALKING_CROUCH	= 8;
	public const int	DEAD			= 9;
	public const int	HIT				= 10;
	public const int	CAC				= 11;
}
