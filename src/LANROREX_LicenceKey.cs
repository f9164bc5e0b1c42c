/*
 * Runs the licence activation screen as a chain of state methods. After loading level progress, it
 * runs the device benchmark unless the "BenchmarkDone" preference is set, then builds the alert
 * and key panels and shows key entry. OnValidateKey first sends a test request to check that the
 * activation service answers, then sends the typed key with the device identifier. On success the
 * key is stored in the "LicenceKey" preference and the main menu scene loads. Otherwise an alert
 * chosen by the reply is shown, and its close button returns to key entry.
 */
#region

using UnityEngine;

#endregion

public class LANROREX_LicenceKey : LANROREX_GUIScreen
{
    private GUI_LicenceKey guiLicenceKey;
    private GUI_AlertBox guiAlert;


    private LANROREX_VariableStore scrptVariableStore;

    private LANROREX_DataLevel dataLvl;

    private WWW wwwtestInternet;
    private WWW wwwActivated;

    /// <summary>
    /// These are public so a scene can set them; only the real activation request uses them, not
    /// the connection test.
    /// </summary>
    public string sSec = "YOUR_SEC";
    public string sWsActivateUrl = "http://activation.example/ws/activate.php";

    private string sKey;

    #region Start & init

    protected override void Start()
    {
        base.Start();
        sKey = string.Empty;
        StateMethod = init;
    }

    private void init()
    {
        scrptVariableStore = LANROREX_StaticFunctions.GetVariableStore();

        dataLvl = scrptVariableStore.scrptDataManager.scriptLevel;
        dataLvl.LoadLevelProgress("dev");


        guiLicenceKey = gameObject.GetComponent<GUI_LicenceKey>();
        guiAlert = gameObject.GetComponent<GUI_AlertBox>();

        StateMethod = StartBenchmark;
    }

    private void StartBenchmark()
    {
        // GetInt returns 0 for a missing key, so the first launch runs the benchmark.
        if (PlayerPrefs.GetInt("BenchmarkDone") == 1)
        {
            StateMethod = MenuInit;
        }
        else
        {
            scrptVariableStore.scrptBenchmark.StartBenchmark(BenchmarkComplete, scrptVariableStore.camCamera);
            StateMethod = BenchmarkUpdate;
        }
    }


    private void BenchmarkUpdate()
    {
    }


    private void BenchmarkComplete(bool _bBenchMarkEnded)
    {
        // The flag is set whatever the bool argument says, so once completion has been reported,
        // later launches skip the benchmark.
        PlayerPrefs.SetInt("BenchmarkDone", 1);
        StateMethod = MenuInit;
    }

    private void MenuInit()
    {
        GameObject goContainer = null;

        #region Alert creation

        guiAlert.init();
        goContainer = guiAlert.getGui();
        goContainer.transform.parent = goUiAnchor.transform;
        guiAlert.setCameraForUI(goUiAnchor);
        guiAlert.setupLabel();

        #endregion

        #region menu panel creation

        guiLicenceKey.init();
        goContainer = guiLicenceKey.getGui();
        goContainer.transform.parent = goUiAnchor.transform;
        guiLicenceKey.setCameraForUI(goUiAnchor);

        guiLicenceKey.evtBtnPlay += OnPlay;

        #endregion

        HideAllPanel();
        isReady = true;
        StateMethod = MenuEnter;
    }

    #endregion

    #region game cycle steps

    private void MenuEnter()
    {
        HideAllPanel();
        guiLicenceKey.Show();

        StateMethod = MenuUpdate;
    }

    private void MenuUpdate()
    {
    }

    private void MenuExit()
    {
    }

    private void OptionEnter()
    {
        HideAllPanel();
        StateMethod = OptionUpdate;
    }

    private void OptionUpdate()
    {
    }

    private void OptionExit()
    {
        StateMethod = MenuEnter;
    }

    private void QuitEnter()
    {
        HideAllPanel();
        StateMethod = QuitUpdate;
    }

    private void QuitUpdate()
    {
    }

    private void QuitExit()
    {
    }

    private void InternetConnectionTestEnter()
    {
        HideAllPanel();
        string sActivateUrl = "http://activation.example/ws/activate.php?" +
                              "sec=YOUR_SEC" +
                              "&key=test" +
                              "&uid=test";

        wwwtestInternet = new WWW(sActivateUrl);
        StateMethod = InternetConnectionTestUpdate;
    }

    private void InternetConnectionTestUpdate()
    {
        if (wwwtestInternet.isDone)
        {
            // The test sends a fixed key, so a reachable service is expected to answer exactly
            // "NOK_NOLICENCE" with no error. Any other reply, or a network error, is treated as no
            // connection.
            if (wwwtestInternet.text == "NOK_NOLICENCE" && wwwtestInternet.error == null)
            {
                StateMethod = ActivatedEnter;
            }
            else
            {
                guiAlert.Show(OnQuitYes, OnBtnClose, "keyNoConnection");
                StateMethod = AlerteState;
            }
        }
    }

    private void InternetConnectionTestExit()
    {
    }

    private void ActivatedEnter()
    {
        HideAllPanel();

        // The key is read from the input field only now and kept in sKey, so the value sent is the
        // one saved on success.
        sKey = guiLicenceKey.inputKey.text;

        //device ID
        string sDeviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;

        string sURLActivateUrl = sWsActivateUrl + "?sec=" + sSec +
                                 "&key=" + sKey +
                                 "&uid=" + sDeviceUniqueIdentifier +
                                 string.Empty;

        wwwActivated = new WWW(sURLActivateUrl);
        StateMethod = ActivatedUpdate;
    }

    private void ActivatedUpdate()
    {
        if (wwwActivated.isDone)
        {
            Debug.Log("WS response: " + wwwActivated.text + string.Empty);

            // Success is a substring match, while failures are matched exactly; an unrecognised
            // reply falls through to the default alert text key.
            if (wwwActivated.text.Contains("OK_ACTIVATION"))
            {
                PlayerPrefs.SetString("LicenceKey", sKey);
                Application.LoadLevel("LevelMainMenu");
            }
            else
            {
                switch (wwwActivated.text)
                {
                    case "NOK_ACTIVATED":
                        guiAlert.Show(OnQuitYes, OnBtnClose, "keyNOK_ACTIVATED");
                        break;

                    case "NOK_NOLICENCE":
                        guiAlert.Show(OnQuitYes, OnBtnClose, "keyNOK_NOLICENCE");
                        break;

                    case "NOK_WRONGSEC":
                        guiAlert.Show(OnQuitYes, OnBtnClose, "keyNOK_WRONGSEC");
                        break;
                    default:
                        guiAlert.Show(OnQuitYes, OnBtnClose, "keyNOK_");
                        break;
                }

                // Alerts wait in AlerteState, which does nothing. OnBtnClose is the close handler
                // of every alert here and returns to MenuEnter.
                StateMethod = AlerteState;
            }
        }
    }

    private void ActivatedExit()
    {
    }

    private void AlerteState()
    {
    }

    #endregion

    #region Methods

    private void HideAllPanel()
    {
        guiAlert.Hide();
        guiLicenceKey.Hide();
    }

    #endregion

    #region listeners

    /// <summary>
    /// The typed key is not read here; that happens only after the connection test passes.
    /// </summary>
    public void OnValidateKey()
    {
        Debug.Log("OnValidateKey");

        StateMethod = InternetConnectionTestEnter;
    }

    public void OnQuitYes(object sender)
    {
        Debug.Log("OnQuitYes");
    }

    //button no alerte
    public void OnBtnClose(object sender)
    {
        Debug.Log("OnBtnClose");
        StateMethod = MenuEnter;
    }

    private void OnPlay(object sender)
    {
    }

    #endregion
}
