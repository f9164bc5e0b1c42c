/// <summary>
/// TweenScale.tweenGroup values of the other views: 0 closes, 1 opens (as GUI_AlertBox reads them).
/// </summary>
public enum eTweenScale
{
	eTS_Close = 0,
	eTS_Open = 1,
}
