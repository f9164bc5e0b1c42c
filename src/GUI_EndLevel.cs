/*
 * Shows the end-of-level results and decides where the player goes next. init loads level
 * progress, keeps a reference to the stats store, and picks the opening and closing TweenScale
 * from the concrete GUI. It also points every "button"-tagged UIButtonMessage at this object.
 * setupLabel binds the time, kill and secret labels, and Show fills them from the stats store
 * before playing the opening tween. The Menu and Retry handlers raise their event, hide the screen
 * and ask for confirmation through the alert box; answering no calls OnNoAlert, which shows this
 * screen again.
 */
using UnityEngine;
using System;

/// <summary>
/// Results screen shown at the end of a level. init must run before setupLabel and Show, because
/// Show reads lanrorexStat from init and the labels from setupLabel.
/// </summary>
public class GUI_EndLevel : GUI_ScreenBase
{
    public event ButtonHandler evtBtnShare = null;
    public event ButtonHandler evtBtnBadge = null;
    public event ButtonHandler evtBtnMenu = null;
    public event ButtonHandler evtBtnRetry = null;
    public event ButtonHandler evtBtnNextLevel = null;

    protected TweenScale twOpeningTween;
    protected TweenScale twClosingTween;

    private UILabel     uiLabelTime;
    private UILabel     uiLabelKill;
    private UILabel     uiLabelSecret;

    private GUI_AlertBox guiAlert;

    private LANROREX_StatManager lanrorexStat;
    private LANROREX_DataLevel dataLvl;
	
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
    void Update() 
    {
	
	}

    public void init()
    {
        base.init();
        
        //Static ref.
        guiAlert = null;
        // dataLvl is kept for OnNextLevel and findLevelId, which both read its Levels array.
        dataLvl = LANROREX_StaticFunctions.GetVariableStore().scrptDataManager.scriptLevel;
        dataLvl.LoadLevelProgress("dev");

        //Global ref.
        GameObject goMe = this.gameObject;

        //Tween
        twOpeningTween = null;
        twClosingTween = null;
        // Only TweenScale components on goConcreteGui itself are scanned. If two share a group,
        // the later one in the array wins, and components in any other group are ignored.
        TweenScale[] arrTween = goConcreteGui.GetComponents<TweenScale>();
        foreach (TweenScale twTween in arrTween)
        {
            if (twTween.tweenGroup == (int)eTweenScale.eTS_Close)
            {
                // When the closing tween finishes, NGUI sends the message NextLvlExit to this
                // GameObject.
                twTween.eventReceiver = goMe;
                twTween.callWhenFinished = "NextLvlExit";
                twClosingTween = twTween;
            }
            else if (twTween.tweenGroup == (int)eTweenScale.eTS_Open)
            {
                twOpeningTween = twTween;
            }
        }

        //Button -> OnButtonClick
        GameObject[] markers = GameObject.FindGameObjectsWithTag("button");
        for (int i = 0; i < markers.Length; i++)
        {
            UIButtonMessage[] arrButton = markers[i].GetComponents<UIButtonMessage>();
            for (int j = 0; j < arrButton.Length; j++)
                arrButton[j].target = goMe;
        }

        //OnKeyMethod
        LANROREX_VariableStore gVar = LANROREX_StaticFunctions.GetVariableStore();
        lanrorexStat = gVar.scrptStat;
    }

    public void setAlertBox(ref GUI_AlertBox _guiAlert)
    {
        // init resets guiAlert to null, so this must be called after init. OnMenu, OnRetry and
        // OnNoAlert all dereference the stored alert box.
        guiAlert = _guiAlert;
    }

    public void setupLabel()
    {
        GameObject goText = null;

        goText = LANROREX_StaticFunctions.getChildByName(goConcreteGui, "lblDynaTIME");
        // A missing child is only logged. Show writes to all three labels, so each of them has to
        // be found here first.
        if (goText != null)
        {
            uiLabelTime = goText.GetComponent<UILabel>();
            // This placeholder text stays until Show overwrites it with real values.
            uiLabelTime.text = "TIME-bar";
        }
        else
            Debug.LogError("uiLabelTime not found!");

        goText = LANROREX_StaticFunctions.getChildByName(goConcreteGui, "lblDynaKILL");
        if (goText != null)
        {
            uiLabelKill = goText.GetComponent<UILabel>();
            uiLabelKill.text = "KILL-bar";
        }
        else
            Debug.LogError("uiLabelKill not found!");

        goText = LANROREX_StaticFunctions.getChildByName(goConcreteGui, "lblDynaSecret");
        if (goText != null)
        {
            uiLabelSecret = goText.GetComponent<UILabel>();
            uiLabelSecret.text = "KILL-bar";
        }
        else
            Debug.LogError("lblDynaSecret not found!");
    }

    public void Show()
    {
        //Stop any earth quake
        LANROREX_VariableStore gVar = LANROREX_StaticFunctions.GetVariableStore();
        // Any camera shake is stopped before the results appear.
        gVar.scrptCamera.StopChake();

        //Show values
        uiLabelTime.text    = string.Empty + formatSecond(lanrorexStat.GetLevelTime()) + string.Empty;
        uiLabelKill.text    = string.Empty + lanrorexStat.GetEnemiesKilledNumber() + string.Empty;
        // The secret label shows found over total, for example "2/5".
        uiLabelSecret.text  = string.Empty + lanrorexStat.GetSecretsNumber() + "/" + lanrorexStat.GetSecretsTotal();

        //Show
        this.goConcreteGui.transform.localScale = Vector3.one;
        activeChild(this.goConcreteGui, true);
        if (this.twOpeningTween != null)
        {
            this.twOpeningTween.Reset();
            this.twOpeningTween.enabled = true;
            this.twOpeningTween.Play(true);
        }
    }

    public void HideTransition()
    {
        // The GUI is kept active and at full scale so that the closing tween can animate it away.
        this.goConcreteGui.transform.localScale = Vector3.one;
        activeChild(this.goConcreteGui, true);
        if (this.twClosingTween != null)
        {
            this.twClosingTween.Reset();
            this.twClosingTween.enabled = true;
            this.twClosingTween.Play(true);
        }
    }

    public virtual void OnShare()
    {
        // Share and Badge start the closing animation before raising their event.
        HideTransition();
        if (evtBtnShare != null)
        {
            evtBtnShare(this);
        }
    }

    public virtual void OnBadge()
    {
        HideTransition();
        if (evtBtnBadge != null)
        {
            evtBtnBadge(this);
        }
    }

    public virtual void OnMenu()
    {
        //Invoke action
        if (evtBtnMenu != null)
        {
            evtBtnMenu(this);
        }

        //Alert box
        Hide();
        // The menu event fires first, then the screen hides and the alert opens with key
        // keyBackMenu. Yes goes to OnMenuYes and no goes to OnNoAlert.
        guiAlert.Show(new GUI_AlertBox.alertMsg(OnMenuYes), new GUI_AlertBox.alertMsg(OnNoAlert), "keyBackMenu");
    }

    public void OnMenuYes(object sender)
    {
        // The target scene name is handed over through the PlayerPrefs key LevelToLoad, and then
        // the levelLoader scene is loaded.
        PlayerPrefs.SetString("LevelToLoad", "LevelMainMenu");
        Application.LoadLevel("levelLoader");
    }

    public virtual void OnRetry()
    {
        //Invoke action
        if (evtBtnRetry != null)
        {
            evtBtnRetry(this);
        }

        //Alert box
        Hide();
        guiAlert.Show(new GUI_AlertBox.alertMsg(OnRetryYes), new GUI_AlertBox.alertMsg(OnNoAlert), "keyRetryLevel");
    }

    public void OnRetryYes(object sender)
    {
        LANROREX_StaticFunctions.ReloadCurrentScene();
    }

    public virtual void OnNextLevel()
    {
        //Invoke action
        if (evtBtnNextLevel != null)
        {
            evtBtnNextLevel(this);
        }

        int _iNewLvl = findLevelId(Application.loadedLevelName);
        _iNewLvl++;
        // Worked cases with five levels. From index 2 the result is 3. From the last index, 4, it
        // becomes 5 and is clamped back to 4, so the same level loads again. An unknown scene
        // gives -1, becomes 0 and loads the first level.
        _iNewLvl = Mathf.Clamp(_iNewLvl, 0, dataLvl.Levels.Length - 1);
        PlayerPrefs.SetString("LevelToLoad", dataLvl.Levels[_iNewLvl].Name);
        Application.LoadLevel("levelLoader");
    }

    public void OnNoAlert(object sender)
    {
        guiAlert.Hide();
        // Closing the alert and calling Show refreshes the labels and replays the opening tween.
        Show();
    }

    private string formatSecond(float _fSeconde)
    {
        TimeSpan iTime = TimeSpan.FromSeconds(_fSeconde);
        // TimeSpan.Minutes wraps at 60, so longer times need the hour field. For example, 3725
        // seconds gives "01:02:05" and 125 seconds gives "02:05".
        if (_fSeconde > 3600)
            return String.Format("{0:D2}:{1:D2}:{2:D2}", iTime.Hours, iTime.Minutes, iTime.Seconds);
        else
            return String.Format("{0:D2}:{1:D2}", iTime.Minutes, iTime.Seconds);
    }

    public int findLevelId(string lvlName)
    {
        // A linear search by exact name returns the first matching index, or -1 if no level
        // matches.
        int iLen = dataLvl.Levels.Length;
        for (int i = 0; i < iLen; ++i)
        {
            if (dataLvl.Levels[i].Name == lvlName)
            {
                return i;
            }
        }
        return -1;
    }
}
