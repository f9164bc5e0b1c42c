/*
 * Runs the game-over screen and its confirmation prompts. init sets a one-second wait, finds the
 * opening tween, sets "GameoverExit" as the closing tween's finish message and points the buttons
 * here. It then subscribes OnPlayerDie and the LANROREX_Game OnGameOver to evtGameOver on each
 * Player-tagged respawn manager. The caller drives UpdateCount every frame to show the screen once
 * the wait has passed. Retry, main menu and quit each hide the screen and ask through the alert
 * box, and OnNoAlert shows the screen again.
 */
using UnityEngine;

public class GUI_GameOver : GUI_ScreenBase 
{
    protected TweenScale twOpeningTween;

    private float fWait;
    private float fCount;
    private GUI_AlertBox guiAlert;
    
    /// <summary>
    /// Call this every frame. From the moment the wait is reached, every call shows the screen and
    /// returns true until ResetCount. The count grows in scaled time: at 0.5 the 1-second wait takes
    /// 2 real seconds, and at 0 it never ends.
    /// </summary>
    public bool UpdateCount()
    {
        if (fCount >= fWait)
        {
            Show();
            return true;
        }
        fCount += Time.deltaTime;
        return false;
    }

    public void ResetCount()
    {
        fCount = 0;
    }

    public void init()
    {
        base.init();

        //Static ref.
        guiAlert = null;
        // fWait is in seconds and is compared against fCount in UpdateCount.
        fWait = 1f;
        fCount = 0;

        //Global ref.
		GameObject goMe = this.gameObject;

        //Tween
        twOpeningTween = null;
        TweenScale[] arrTween = goConcreteGui.GetComponents<TweenScale>();
        foreach (TweenScale twTween in arrTween)
        {
            if (twTween.tweenGroup == (int)eTweenScale.eTS_Close)
            {
                twTween.eventReceiver = goMe;
                twTween.callWhenFinished = "GameoverExit";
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

        //Event
        GameObject[] goPlayers = GameObject.FindGameObjectsWithTag("Player");
        // LANROREX_Game is taken from this screen's own GameObject, not from the player.
        LANROREX_Game scrptGame = goMe.GetComponent<LANROREX_Game>();
        for (int i = 0; i < goPlayers.Length; i++)
        {
            LANROREX_RespawnManager sPlayer = goPlayers[i].GetComponent<LANROREX_RespawnManager>();
            // Player-tagged objects without a respawn manager are skipped. Running init twice
            // would subscribe both handlers twice, so each would run twice per game over.
            if (sPlayer != null)
            {
                sPlayer.evtGameOver += new RespawnHandler(OnPlayerDie);
                sPlayer.evtGameOver += new RespawnHandler(scrptGame.OnGameOver);
            }
        }
    }

    public void setAlertBox(ref GUI_AlertBox _guiAlert)
    {
        guiAlert = _guiAlert;
    }

    public void Show()
    {
        //Stop any earth quake
        LANROREX_VariableStore gVar = LANROREX_StaticFunctions.GetVariableStore();
        // Any camera shake is stopped before the game-over screen appears.
        gVar.scrptCamera.StopChake();

        this.goConcreteGui.transform.localScale = Vector3.one;
        activeChild(this.goConcreteGui, true);
        if (this.twOpeningTween != null)
        {
            this.twOpeningTween.Reset();
            this.twOpeningTween.enabled = true;
            this.twOpeningTween.Play(true);
        }
    }

    public void OnPlayerDie(object sender)
    {
    }

    public void OnClickRetry()
    {
        // Each choice hides this screen before its prompt, and all three prompts share OnNoAlert
        // for the no answer.
        Hide();
        guiAlert.Show(new GUI_AlertBox.alertMsg(OnRetryYes), new GUI_AlertBox.alertMsg(OnNoAlert), "keyRetryLevel");            
    }

    public void OnRetryYes(object sender)
    {
        LANROREX_StaticFunctions.ReloadCurrentScene();
    }
    
    public void OnClickMM()
    {
        Hide();
        guiAlert.Show(new GUI_AlertBox.alertMsg(OnMenuYes), new GUI_AlertBox.alertMsg(OnNoAlert), "keyBackMenu");
    }

    public void OnMenuYes(object sender)
    {
        PlayerPrefs.SetString("LevelToLoad", "LevelMainMenu");
        Application.LoadLevel("levelLoader");
    }

    public void OnClickQuit()
    {
        Hide();
        guiAlert.Show(new GUI_AlertBox.alertMsg(OnQuitYes), new GUI_AlertBox.alertMsg(OnNoAlert), "keyExitGame");
    }

    public void OnQuitYes(object sender)
    {
        // Application.Quit has no effect inside the Unity editor.
        Application.Quit();
    }

    public void OnNoAlert(object sender)
    {
        guiAlert.Hide();
        Show();
    }
}
