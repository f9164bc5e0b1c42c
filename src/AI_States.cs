/// <summary>
/// Biped states read by the enemy AIs.
/// </summary>
public class AI_States
{
	// AI_Big stops running its AI once its biped is in this state: the death.
	public const int DeadState = LANROREX_BipedState.DEAD;
}
