/*
 * In-game options screen that saves the sound and blood settings in PlayerPrefs and passes its
 * buttons on as events, asking for confirmation before going back to the menu or restarting. init
 * instantiates the prefab, wires the open and close tweens, the buttons and two named checkboxes
 * to this object, and applies the saved sound setting. Menu and Retry hide this screen and open
 * the shared alert box, which must first be supplied through setAlertBox. Its No answer comes back
 * through OnNoAlert and its Yes answer loads a scene. The checkbox handlers use the store cached
 * by init, so init must run first.
 */
using UnityEngine;

public class GUI_Option: GUI_ScreenBase
{
	// events
    public event ButtonHandler evtBtnClose;
    public event ButtonHandler evtBtnMenu;
	public event ButtonHandler evtBtnRetry;
    public event ButtonHandler evtBtnResume;
	public event ButtonHandler evtBtnRules;
	
	protected TweenScale twOpeningTween;
	
	private GUI_AlertBox guiAlert;
	
	private UICheckbox uicSoundBox;
	private UICheckbox uicBloodBox;
	
	LANROREX_VariableStore store;
	
    private void Start ()
    {
    }
	
    private void Update ()
    {
    }
    
    public void init()
    {
		base.init();
		guiAlert = null;
		
        GameObject goThis = this.gameObject;
		
		twOpeningTween = null;
        TweenScale[] twMenuScale = goConcreteGui.GetComponents<TweenScale>();
		foreach (TweenScale twScale in twMenuScale)
		{
			if (twScale.tweenGroup == (int)EN_UI_TWEEN_IDS.TW_OPTION_CLOSE)
			{
				twScale.eventReceiver = goThis;
			}
			else if (twScale.tweenGroup == (int)EN_UI_TWEEN_IDS.TW_OPTION_OPEN)
			{
				// The opening tween is kept so Show can replay it each time the screen opens.
				twOpeningTween = twScale;
				twOpeningTween.eventReceiver = goThis;
			}
		}
		
        GameObject[] goArr = GameObject.FindGameObjectsWithTag("button");
        for (int i = 0; i < goArr.Length; i++)
        {
            UIButtonMessage[] ubArr = goArr[i].GetComponents<UIButtonMessage>();
            for (int j = 0; j < ubArr.Length; ++j)
            {
                ubArr[j].target = goThis;
            }
        }
		
        UICheckbox[] goArrCb = goConcreteGui.GetComponentsInChildren<UICheckbox>();
        for (int i = 0; i < goArrCb.Length; i++)
        {
			if (goArrCb[i].gameObject.name == "CheckboxSound")
			{
				uicSoundBox = goArrCb[i];
				uicSoundBox.eventReceiver = goThis;
				// A missing key reads as true, and any stored value other than the false constant
				// counts as true and is rewritten as the true constant, so the key always ends up
				// holding one of the two constants.
				if (PlayerPrefs.GetInt("CfgSound", (int)EN_CONST.C_BOOL_TRUE) == (int)EN_CONST.C_BOOL_FALSE)
				{
					uicSoundBox.isChecked = false;
					PlayerPrefs.SetInt("CfgSound", (int)EN_CONST.C_BOOL_FALSE);
				}
				else
				{
					uicSoundBox.isChecked = true;
					PlayerPrefs.SetInt("CfgSound", (int)EN_CONST.C_BOOL_TRUE);
				}
			}
			if (goArrCb[i].gameObject.name == "CheckboxBlood")
			{
				uicBloodBox = goArrCb[i];
				uicBloodBox.eventReceiver = goThis;
				// Same normalisation as for sound, on the CfgBlood key.
				if (PlayerPrefs.GetInt("CfgBlood", (int)EN_CONST.C_BOOL_TRUE) == (int)EN_CONST.C_BOOL_FALSE)
				{
					uicBloodBox.isChecked = false;
					PlayerPrefs.SetInt("CfgBlood", (int)EN_CONST.C_BOOL_FALSE);
				}
				else
				{
					uicBloodBox.isChecked = true;
					PlayerPrefs.SetInt("CfgBlood", (int)EN_CONST.C_BOOL_TRUE);
				}
			}
		}
		
		
        store = LANROREX_StaticFunctions.GetVariableStore();
        // Sound is switched off here when the saved preference is false.
        store.scrptSound.DisableSound(PlayerPrefs.GetInt("CfgSound", (int)EN_CONST.C_BOOL_TRUE) == (int)EN_CONST.C_BOOL_FALSE);
    }
    /// <summary>
    /// Must be called before OnBtnMenu or OnBtnRetry, which both use the stored alert box.
    /// </summary>
    public void setAlertBox(ref GUI_AlertBox _guiAlert)
    {
        guiAlert = _guiAlert;
    }
    
    public void Show()
    {
		goConcreteGui.transform.localScale = Vector3.one;
        activeChild(goConcreteGui, true);

		if (twOpeningTween != null)
		{
			twOpeningTween.Reset();
			twOpeningTween.enabled = true;
			twOpeningTween.Play(true);
		}
    }
 	
    // base methode
    public virtual void OnOpenOption()
    {

    }

    public virtual void OnBtnClose()
    {
        if (evtBtnClose != null) { evtBtnClose(this); }
    }
	
	public virtual void OnBtnMenuBack()
	{
        if (evtBtnMenu != null) { evtBtnMenu(this); }
	}
	
    /// <summary>
    /// Raises evtBtnMenu first, then replaces this screen with the alert box using the keyBackMenu
    /// key; OnMenuYes or OnNoAlert handles the answer.
    /// </summary>
    public virtual void OnBtnMenu()
    {
		if (evtBtnMenu != null) { evtBtnMenu(this); }
		
		//open the alert box
		Hide();
		guiAlert.Show(OnMenuYes, OnNoAlert, "keyBackMenu");
    }
	public void OnMenuYes(object sender)
	{
        // Stores the target scene name under LevelToLoad before switching to the levelLoader
        // scene.
        PlayerPrefs.SetString("LevelToLoad", "LevelMainMenu");
		Application.LoadLevel("levelLoader");
	}
	
    public virtual void OnBtnRetry()
    {
        if (evtBtnRetry != null) { evtBtnRetry(this); }
		
		//open the alert box
		Hide();
		guiAlert.Show(OnRetryYes, OnNoAlert, "keyRetryLevel");
    }
	public void OnRetryYes(object sender)
	{
		LANROREX_StaticFunctions.ReloadCurrentScene();
	}
	
    public virtual void OnBtnResume()
    {
        if (evtBtnResume != null) { evtBtnResume(this); }
    }
	
	/// <summary>
	/// Shared No answer for both prompts: it closes the alert and reopens this screen with its
	/// opening tween.
	/// </summary>
	public void OnNoAlert(object sender)
	{
		guiAlert.Hide();
		Show();	
	}
	
    public void OnOpenRules(object sender)
	{
		if (evtBtnRules != null) { evtBtnRules(this); }
	}
	
    /// <summary>
    /// Runs when the sound checkbox changes. It applies the new state at once when a sound script
    /// exists and always saves it, so the next init restores it.
    /// </summary>
    public void OnCheckboxSound()
	{
        if (uicSoundBox.isChecked)
		{
			if (store.scrptSound != null)
			{
				store.scrptSound.DisableSound(false);
			}
			PlayerPrefs.SetInt("CfgSound", (int)EN_CONST.C_BOOL_TRUE);
		}
		else
		{
			if (store.scrptSound != null)
			{
				store.scrptSound.DisableSound(true);
			}
			PlayerPrefs.SetInt("CfgSound", (int)EN_CONST.C_BOOL_FALSE);
		}
	}
	
	/// <summary>
	/// Same pattern for blood effects, using the particle script and the CfgBlood key.
	/// </summary>
	public void OnCheckboxBlood()
	{
        if (uicBloodBox.isChecked)
		{
			if (store.scrptParticle != null)
			{
				store.scrptParticle.DisableBlood(false);
			}
			PlayerPrefs.SetInt("CfgBlood", (int)EN_CONST.C_BOOL_TRUE);
		}
		else
		{
			if (store.scrptParticle != null)
			{
				store.scrptParticle.DisableBlood(true);
			}
			PlayerPrefs.SetInt("CfgBlood", (int)EN_CONST.C_BOOL_FALSE);
		}
	}
}
