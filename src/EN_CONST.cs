/// <summary>
/// Values stored in PlayerPrefs for the on/off settings.
/// </summary>
public enum EN_CONST
{
	C_BOOL_FALSE = 0,
	C_BOOL_TRUE = 1,
}
