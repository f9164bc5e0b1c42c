/*
 * Switches the active language to strLanguageKey, EN by default, at start.
 */
using UnityEngine;

public class GUI_L10N_Settings : MonoBehaviour
{
	public string strLanguageKey = "EN";
	
	private void Start ()
	{
		Language.SwitchLanguage(strLanguageKey);
	}
}
