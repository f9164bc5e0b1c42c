/// <summary>
/// Layer numbers of the enemy side, as in the layer table (Data/layers.txt).
/// </summary>
public static class AI_Enemy
{
	public const int L_ENEMY = 14;
	public const int L_HITZONE = 11;
}
