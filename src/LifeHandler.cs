/// <summary>
/// Raised by LANROREX_LifeHandler on death, life gained and life lost.
/// </summary>
public delegate void LifeHandler(object sender);
