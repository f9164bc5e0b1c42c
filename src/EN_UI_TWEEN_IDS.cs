/// <summary>
/// TweenScale.tweenGroup values of the main menu and option views.
/// </summary>
public enum EN_UI_TWEEN_IDS
{
	TW_MAINMENU_CLOSE = 0,
	TW_MAINMENU_OPEN = 1,
	TW_OPTION_CLOSE = 2,
	TW_OPTION_OPEN = 3,
}
