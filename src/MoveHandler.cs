/// <summary>
/// Raised by LANROREX_Input every frame with the joystick direction on one axis.
/// </summary>
public delegate void MoveHandler(object sender, LANROREX_EventArgs args);
