/// <summary>
/// Raised by the GUI screens and LANROREX_Input when a button is pressed or released.
/// </summary>
public delegate void ButtonHandler(object sender);
