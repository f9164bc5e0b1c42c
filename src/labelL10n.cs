/*
 * Fills the UILabel or UISprite on its own object with the current-language string for strKey, at
 * Start and again whenever init is called after strKey changes. A label gets the text with each
 * "--" turned into a line break, and a sprite uses the string as its sprite name. Nothing is set
 * while strKey is null or empty.
 */
using UnityEngine;

public class labelL10n: MonoBehaviour
{
	// strKey must be set to L10N class instace in scene
	public string strKey;
	
	private UILabel uiLbl;
	private UISprite uiSpt;
	
	private bool bIsKeyOK;
	private bool bIsLabelOK;
	private bool bIsSpriteOK;
	
	private void Start()
    {
		init ();
    }
	
	public void init ()
	{
		bIsKeyOK = false;
		bIsLabelOK = false;
		bIsSpriteOK = false;
		setup();
		localize();
	}
	
    
	private void setup()
	{
		uiLbl = GetComponent<UILabel>();
		if(uiLbl != null)
		{
			bIsLabelOK = true;
		}
			
		uiSpt = GetComponent<UISprite>();
		if(uiSpt != null)
		{
			bIsSpriteOK = true;
		}
		
		if(!string.IsNullOrEmpty(strKey))
		{
			bIsKeyOK = true;	
		}
	}
	
	// Update the content of the label
	private void localize()
	{
		if(bIsLabelOK && bIsKeyOK)
		{
			uiLbl.text = Language.Get(strKey).Replace("--", "\n");
		}
		
		if(bIsSpriteOK && bIsKeyOK)
		{
			uiSpt.spriteName = Language.Get(strKey);
		}
	}
	
	private void ChangedLanguage(LanguageCode code)
	{
		localize();	
	}
}
