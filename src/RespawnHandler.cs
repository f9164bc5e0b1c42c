/// <summary>
/// Raised by LANROREX_RespawnManager on respawn, game over, life gained and life lost.
/// </summary>
public delegate void RespawnHandler(object sender);
