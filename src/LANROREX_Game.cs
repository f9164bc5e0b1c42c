/*
 * Runs the in-game screen as a chain of state methods held in StateMethod. Start hooks the camera
 * fade and queues init, which gathers the GUI components and level-end colliders; GameEnter then
 * builds every panel and hides it. Listeners for buttons, colliders, the fade and game over point
 * StateMethod at an Enter step, which shows one panel, sets Time.timeScale and moves on to an
 * empty Update step. The ways back to play go through GameResume, which sets isReady, the flag
 * LANROREX_Input waits for.
 */
#region

using UnityEngine;

#endregion

public class LANROREX_Game : LANROREX_GUIScreen
{
    private GUI_Game guiGame;
    private GUI_Option guiOption;
    private GUI_GameOver guiGameOver;
    private GUI_EndLevel guiEndLevel;
    private GUI_AlertBox guiAlert;
    private GUI_Rules guiRules;

    private LANROREX_DataLevel dataLvl;


    private TWEAK_MaterialFadeOut twMatFadeOut;


    #region Start & init

    protected override void Start()
    {
        base.Start();

        setupStarterFade();
        StateMethod = init;
    }


    /// <summary>
    /// Looks for TWEAK_MaterialFadeOut on the main camera or its children and subscribes
    /// OnFadeStart and OnFadeEnd. With no main camera, or no such component, it only logs, and the
    /// fade cannot then lead to GameResume.
    /// </summary>
    private void setupStarterFade()
    {
        Camera cam = Camera.main;
        if (cam != null)
        {
            twMatFadeOut = null;
            twMatFadeOut = cam.GetComponentInChildren<TWEAK_MaterialFadeOut>();
            if (twMatFadeOut != null)
            {
                Debug.Log("add listeners to twMatFadeOut");
                twMatFadeOut.evtFadeOutStart += OnFadeStart;
                twMatFadeOut.evtFadeOutDone += OnFadeEnd;
            }
            else
            {
                Debug.Log("twMatFadeOut is null");
            }
        }
        else
        {
            Debug.Log("Cam == null");
        }
    }

    private void init()
    {
        dataLvl = LANROREX_StaticFunctions.GetVariableStore().scrptDataManager.scriptLevel;
        dataLvl.LoadLevelProgress("dev");

        guiGame = gameObject.GetComponent<GUI_GameTouch>();
        // The touch GUI is kept as guiGame and the standalone variant on the same object is
        // destroyed, leaving one game panel.
        Destroy(gameObject.GetComponent<GUI_GameStandalone>());

        guiOption = gameObject.GetComponent<GUI_Option>();
        guiGameOver = gameObject.GetComponent<GUI_GameOver>();
        guiEndLevel = gameObject.GetComponent<GUI_EndLevel>();
        guiAlert = gameObject.GetComponent<GUI_AlertBox>();
        guiRules = gameObject.GetComponent<GUI_Rules>();

        //listeners for collider
        TWEAK_EndLevelCollider twScript = null;
        // Each object tagged "Finish" that carries a TWEAK_EndLevelCollider reports to OnLevelEnd;
        // tagged objects without that component are skipped.
        GameObject[] goArray = GameObject.FindGameObjectsWithTag("Finish");
        for (int i = 0; i < goArray.Length; i++)
        {
            twScript = goArray[i].GetComponent<TWEAK_EndLevelCollider>();
            if (twScript != null)
            {
                twScript.evtEndLevel += OnLevelEnd;
            }
        }


        StateMethod = GameEnter;
    }

    #endregion


    #region game cycle steps

    private void GameEnter()
    {
        #region Alert creation

        // Each panel is built the same way: init, parent its root under goUiAnchor, then give it
        // the UI camera. The alert box comes first because the option, game-over and end-level
        // panels receive it through setAlertBox.
        GameObject goContainer = null;

        guiAlert.init();
        goContainer = guiAlert.getGui();
        goContainer.transform.parent = goUiAnchor.transform;
        guiAlert.setCameraForUI(goUiAnchor);
        guiAlert.setupLabel();


        #endregion


        #region game panel creation

        guiGame.init();
        goContainer = guiGame.getGui();
        goContainer.transform.parent = goUiAnchor.transform;
        guiGame.setCameraForUI(goUiAnchor);
        guiGame.setupLabel();

        guiGame.evtBtnPause += OnPause;

        #endregion


        #region options panel creation

        guiOption.init();
        goContainer = guiOption.getGui();
        goContainer.transform.parent = goUiAnchor.transform;
        guiOption.setCameraForUI(goUiAnchor);

        guiOption.setAlertBox(ref guiAlert);
        guiOption.evtBtnResume += OnPauseExit;
        guiOption.evtBtnRules += OnOpenRules;

        #endregion


        #region gameOver creation

        guiGameOver.init();
        goContainer = guiGameOver.getGui();
        goContainer.transform.parent = goUiAnchor.transform;
        guiGameOver.setCameraForUI(goUiAnchor);
        guiGameOver.setAlertBox(ref guiAlert);

        #endregion


        #region gameEndLevel creation

        guiEndLevel.init();
        goContainer = guiEndLevel.getGui();
        goContainer.transform.parent = goUiAnchor.transform;
        guiEndLevel.setCameraForUI(goUiAnchor);
        guiEndLevel.setupLabel();
        guiEndLevel.setAlertBox(ref guiAlert);

        #endregion

        guiRules.init();
        goContainer = guiRules.getGui();
        goContainer.transform.parent = goUiAnchor.transform;
        guiRules.setCameraForUI(goUiAnchor);
        guiRules.evtBtnResume += OnCloseRules;

        // All panels stay hidden after setup; the game panel first appears when GameResume runs,
        // normally from OnFadeEnd.
        HideAllPanel();
        StateMethod = GameUpdate;
    }

    private void GameUpdate()
    {
    }

    /// <summary>
    /// Shared return point of the pause, game-over, end-level and rules exits and the fade end.
    /// Setting timeScale to 1 undoes the 0 that the Enter steps set.
    /// </summary>
    private void GameResume()
    {
        //when returning from a pause or win
        Time.timeScale = 1;
        isReady = true;
        guiGame.Show();

        StateMethod = GameUpdate;
    }

    private void GameExit()
    {
        //when exiting from a game
    }


    public void PauseEnter()
    {
        HideAllPanel();

        guiOption.Show();
        StateMethod = PauseUpdate;
        Time.timeScale = 0;
    }

    private void PauseUpdate()
    {
    }

    private void PauseExit()
    {
        HideAllPanel();
        GameResume();
    }


    /// <summary>
    /// Game over is entered only when guiGameOver.UpdateCount returns true; otherwise StateMethod
    /// stays GameoverEnter and the check is repeated on its next call.
    /// </summary>
    private void GameoverEnter()
    {
        if (guiGameOver.UpdateCount())
        {
            HideAllPanel();

            guiGameOver.Show();
            Time.timeScale = 0;

            StateMethod = GameoverUpdate;
        }
    }

    private void GameoverUpdate()
    {
    }

    private void GameoverExit()
    {
        HideAllPanel();
        GameResume();
    }


    /// <summary>
    /// The loaded scene is recorded as finished and the "dev" slot is saved before the end-level
    /// panel shows, so the progress is stored whatever the player picks next.
    /// </summary>
    private void NextLvlEnter()
    {
        //Save progress
        dataLvl.AddLevelFinished(Application.loadedLevelName);
        dataLvl.SaveLevelProgress("dev");

        HideAllPanel();

        guiEndLevel.Show();
        Time.timeScale = 0;

        StateMethod = NextLvlUpdate;
    }

    private void NextLvlUpdate()
    {
    }

    private void NextLvlExit()
    {
        HideAllPanel();
        GameResume();
    }

    private void EndEnter()
    {
        StateMethod = EndUpdate;
    }

    private void EndUpdate()
    {
    }

    private void EndExit()
    {
    }


    private void AchievementEnter()
    {
    }

    private void AchievementUpdate()
    {
    }

    private void AchievementExit()
    {
    }

    private void RulesEnter()
    {
        HideAllPanel();
        guiRules.Show();

        StateMethod = RulesUpdate;
    }

    private void RulesUpdate()
    {
    }

    /// <summary>
    /// Unlike the other Exit steps, this queues GameResume rather than calling it, and the options
    /// panel is not shown again.
    /// </summary>
    private void RulesExit()
    {
        HideAllPanel();
        StateMethod = GameResume;
    }

    #endregion


    #region Methods

    /// <summary>
    /// Throws NullReferenceException if called before init has assigned the six panel fields.
    /// </summary>
    private void HideAllPanel()
    {
        guiGame.Hide();
        guiOption.Hide();
        guiGameOver.Hide();
        guiEndLevel.Hide();
        guiAlert.Hide();
        guiRules.Hide();
    }

    public GUI_Game getGame()
    {
        return guiGame;
    }

    public GUI_Option getOption()
    {
        return guiOption;
    }

    public GameObject getGuiGame()
    {
        return guiGame.getGui();
    }

    public GameObject getGuiOption()
    {
        return guiOption.getGui();
    }

    #endregion


    #region Listerners

    /// <summary>
    /// Pause is ignored while game over is entering or showing. The comparison is true when
    /// StateMethod points at those methods of this instance.
    /// </summary>
    public void OnPause(object sender)
    {
        if (StateMethod != GameoverUpdate && StateMethod != GameoverEnter)
        {
            StateMethod = PauseEnter;
        }
    }

    public void OnPauseExit(object sender)
    {
        StateMethod = PauseExit;
    }

    /// <summary>
    /// ResetCount runs now, before GameoverEnter makes its first UpdateCount call, because
    /// assigning StateMethod does not run the method.
    /// </summary>
    public void OnGameOver(object sender)
    {
        LANROREX_StaticFunctions.GetVariableStore().scrptMusicManager.PlayMusicLoose();
        StateMethod = GameoverEnter;
        guiGameOver.ResetCount();
    }

    public void OnLevelEnd(object sender)
    {
        LANROREX_StaticFunctions.GetVariableStore().scrptMusicManager.PlayMusicWin();

        PlayerPrefs.SetInt("BossUnlocked", 1);

        StateMethod = NextLvlEnter;
    }

    /// <summary>
    /// sender must be a GUI_AlertBox or null, since any other type makes the cast throw
    /// InvalidCastException. Time resumes in either case, as in OnNoAlert.
    /// </summary>
    public void OnYesAlert(object sender)
    {
        GUI_AlertBox boxAlert = (GUI_AlertBox) sender;
        if (boxAlert != null)
        {
            boxAlert.HideTransition();
        }
        Time.timeScale = 1;
    }

    public void UpdateAmmoCount(int ammo)
    {
        // Unity's bool conversion is false while guiGame is unassigned or destroyed, so ammo
        // updates that arrive before init are dropped.
        if (guiGame)
        {
            guiGame.updateAmmoCount(ammo);
        }
    }

    public void OnNoAlert(object sender)
    {
        GUI_AlertBox boxAlert = (GUI_AlertBox) sender;
        if (boxAlert != null)
        {
            boxAlert.HideTransition();
        }
        Time.timeScale = 1;
    }

    private void OnOpenRules(object sender)
    {
        StateMethod = RulesEnter;
    }

    private void OnCloseRules(object sender)
    {
        HideAllPanel();
        StateMethod = RulesExit;
    }

    /// <summary>
    /// The player biped is disabled while the fade runs and is enabled again in OnFadeEnd.
    /// </summary>
    private void OnFadeStart()
    {
        LANROREX_StaticFunctions.GetVariableStore().scrptPlayer.EnabledBiped(false);
    }

    private void OnFadeEnd()
    {
        StateMethod = GameResume;
        LANROREX_StaticFunctions.GetVariableStore().scrptPlayer.EnabledBiped(true);
    }

    #endregion
}
