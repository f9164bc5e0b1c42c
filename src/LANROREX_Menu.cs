/*
 * Runs the main menu as a state machine by reassigning StateMethod. First, init gathers the GUI
 * components and level progress. Next, a one-time benchmark runs unless PlayerPrefs records it as
 * done, and MenuInit builds and wires every panel. Then a connection test and a licence check
 * either show the main menu or load the LevelLicenceKey scene. Panel button events only choose the
 * next state or load a scene, and level launches hand the chosen level name to the levelLoader
 * scene through the PlayerPrefs key LevelToLoad.
 */
using UnityEngine;
using System;

public class LANROREX_Menu : LANROREX_GUIScreen
{
	// REFERENCE TO SCRIPT   
	private GUI_MainMenu		guiMainMenu;
	private GUI_Option			guiOption;
	private GUI_AlertBox		guiAlert;
	private GUI_Rules			guiRules;
	private GUI_LevelHub		guiLevelHub;
	private GUI_LvlHub			guiHub;

	private LANROREX_VariableStore scrptVariableStore;
	private LANROREX_DataLevel dataLvl;
	
	// REFERENCE TO 3D SCENES (camera, etc)
	private Camera 				camMenu;
	
	WWW wwwtestInternet;
	public string sSec = "SERVICE_SECRET";
	public string sWsVerifyUrl = "http://www.licence-service.example/ws/verify.php";
	WWW wwwVerify;
		
	protected override void Start()
	{
		base.Start();
		
		// Init first state of state machine
		this.StateMethod = init;
		
		// Camera Menu
		camMenu = Camera.main;
	}

	/// <summary>
	/// First state. It must run before MenuInit, which uses the GUI fields filled here. Level
	/// progress is loaded under the fixed name passed in.
	/// </summary>
	private void init()
	{
		scrptVariableStore = LANROREX_StaticFunctions.GetVariableStore();
		dataLvl = scrptVariableStore.scrptDataManager.scriptLevel;
		dataLvl.LoadLevelProgress("dev");
		
		guiMainMenu = this.gameObject.GetComponent<GUI_MainMenu>();
		guiOption = this.gameObject.GetComponent<GUI_Option>();
		guiAlert = this.gameObject.GetComponent<GUI_AlertBox>();
		guiRules = this.gameObject.GetComponent<GUI_Rules>();
		guiHub = this.gameObject.GetComponent<GUI_LvlHub>();
		
		
		// First state of the game logic state machine
		// Init all main menu GUI variables
		this.StateMethod = StartBenchmark;
	}
	
	/// <summary>
	/// If PlayerPrefs BenchmarkDone is 1, it goes straight to MenuInit. Any other value, including
	/// GetInt's default of 0 for a missing key, starts the benchmark with BenchmarkComplete as
	/// callback and waits in BenchmarkUpdate.
	/// </summary>
	private void StartBenchmark()
	{
		if(PlayerPrefs.GetInt("BenchmarkDone") == 1) {
			this.StateMethod = MenuInit;
		} else {
			scrptVariableStore.scrptBenchmark.StartBenchmark(BenchmarkComplete, scrptVariableStore.camCamera);
			this.StateMethod = BenchmarkUpdate;
		}
	}
	
	
	
	/// <summary>
	/// Waiting state that does nothing; only the BenchmarkComplete callback moves the machine on.
	/// </summary>
	private void BenchmarkUpdate()
	{
		
	}
	
	/// <summary>
	/// Records the benchmark as done whatever flag is passed, so later launches skip it, then moves
	/// to MenuInit.
	/// </summary>
	private void BenchmarkComplete(bool _bBenchMarkEnded)
	{
		
		PlayerPrefs.SetInt("BenchmarkDone",1);
		
		this.StateMethod = MenuInit;
	}
	
	/// <summary>
	/// Each panel is initialised, parented under goUiAnchor and given the UI camera before its
	/// events are hooked. The alert box goes first because guiOption receives it by reference. The
	/// main menu and options panels are both placed at x = 0.6.
	/// </summary>
	private void MenuInit()
	{
		GameObject lGuiLevel = null;
		Vector3 lGuiPosition = new Vector3(0.6f,0, 0);
		
		// init alert box
		guiAlert.init(); 
		lGuiLevel = guiAlert.getGui();
		lGuiLevel.transform.parent = this.goUiAnchor.transform;
		guiAlert.setCameraForUI(this.goUiAnchor);
		guiAlert.setupLabel();
		
		//init main menu My new GUI		
		guiMainMenu.init(); 
		lGuiLevel = guiMainMenu.getGui();
		lGuiLevel.transform.parent = this.goUiAnchor.transform;
		guiMainMenu.setCameraForUI(this.goUiAnchor);
		// Handlers are added with +=, so entering MenuInit twice would fire each button twice; it
		// is reached only from the two benchmark states.
		guiMainMenu.evtBtnPlay += OnPlay;
		guiMainMenu.evtBtnOption += OnSettings;		
		guiMainMenu.evtBtnQuit += OnQuitGame;		
		guiMainMenu.SetPosition(lGuiPosition);
		// init option menu
		guiOption.init(); 
		lGuiLevel = guiOption.getGui();
		lGuiLevel.transform.parent = this.goUiAnchor.transform;
		guiOption.setCameraForUI(this.goUiAnchor);
		guiOption.setAlertBox(ref guiAlert);					
		guiOption.evtBtnMenu += OnSettingsClose;
		guiOption.evtBtnRules += OnOpenRules;		
		guiOption.SetPosition(lGuiPosition);
		
		//init rules
		guiRules.init();
		lGuiLevel = guiRules.getGui();
		lGuiLevel.transform.parent = this.goUiAnchor.transform;
		guiRules.setCameraForUI(this.goUiAnchor);
		guiRules.evtBtnMenu += OnCloseRules;   

		//init Hub
		guiHub.init(); 
		lGuiLevel = guiHub.getGui();
		lGuiLevel.transform.parent = this.goUiAnchor.transform;
		guiHub.setCameraForUI(this.goUiAnchor);
		guiHub.evtLoadLevel += OnLoadLvl;   
		guiHub.evtBtnMenu += OnHubClose;
		
		// Everything starts hidden, and isReady is set only once every panel is wired. The main
		// menu stays hidden until the connection test ends.
		HideAllPanel();
		isReady = true;
		StateMethod = InternetConnectionTestEnter;
	}
	
	/// <summary>
	/// Common return point: it shows only the main menu and then waits in MenuUpdate until a button
	/// event changes the state.
	/// </summary>
	private void MenuEnter()
	{
		HideAllPanel();
		guiMainMenu.Show();
		StateMethod = MenuUpdate;
	}
	
	private void MenuUpdate()
	{
	}
	
	private void MenuExit()
	{
		guiOption.Show();
	}
	
//	***MENU DE CONNEXION INTERNET + POPUP DE VERIFICATION***
	
	private void InternetConnectionTestEnter(){
		Debug.Log("InternetConnectionTestEnter");
		HideAllPanel();
		// This request only probes whether the service answers; its fixed test parameters are not
		// tied to the player.
		string sWsActivateUrl ="http://www.licence-service.example/ws/activate.php?sec=SERVICE_SECRET&key=test&uid=test";
		wwwtestInternet = new WWW(sWsActivateUrl);
		StateMethod = InternetConnectionTestUpdate;
	}
	
	private void InternetConnectionTestUpdate(){
		Debug.Log("InternetConnectionTestUpdate");
		// Polls until the request finishes. Only the exact reply NOK_NOLICENCE with no error
		// counts as online and leads to the licence check. Any other outcome shows the main menu
		// directly, so an offline device skips verification.
		if(wwwtestInternet.isDone){
			Debug.Log("InternetConnectionTestUpdate 1");
			if((wwwtestInternet.text == "NOK_NOLICENCE")&&(wwwtestInternet.error == null)) {
				//internet is active
				Debug.Log("InternetConnectionTestUpdate 2");
				StateMethod = VerifyEnter;
			}else{
				//there is no internet connection, return to main menu
				Debug.Log("InternetConnectionTestUpdate 3");
				StateMethod = MenuEnter;
			}
		}
	}
	
	private void InternetConnectionTestExit(){
		
	}
	private void VerifyEnter(){
		Debug.Log("VerifyEnter");
		//Verify if the device registered for the licence key is this device
		string sWsVerify = sWsVerifyUrl +"?sec=" + sSec + "&key=" + PlayerPrefs.GetString("LicenceKey") + string.Empty;
		Debug.Log("sWsVerifyUrl: " + sWsVerifyUrl + string.Empty);
		Debug.Log("sSec: " + sSec + string.Empty);
		Debug.Log("sWsVerify: " + sWsVerifyUrl + "?sec=" + sSec + string.Empty);

		wwwVerify = new WWW(sWsVerify);
		StateMethod = VerifyUpdate;
	}
	
	private void VerifyUpdate(){
		Debug.Log("VerifyUpdate");
		if(wwwVerify.isDone){
			Debug.Log("VerifyUpdate 2");
			Debug.Log("wwwVerify: " + wwwVerify.text + string.Empty);
			Debug.Log("SystemInfo.deviceUniqueIdentifier: " + SystemInfo.deviceUniqueIdentifier + string.Empty);
			// The licence passes only when the reply body equals this device's identifier exactly.
			// Any other text, including an error page, loads the LevelLicenceKey scene.
			if(wwwVerify.text == SystemInfo.deviceUniqueIdentifier){
				StateMethod = MenuEnter;
				Debug.Log("VerifyUpdate 3");
			}else{
				Debug.Log("VerifyUpdate 4");
				Application.LoadLevel("LevelLicenceKey");
			}
		}
	}
	
	private void VerifyExit(){
		
	}

	private void OptionEnter()
	{
		HideAllPanel();
		guiOption.Show();
		StateMethod = OptionUpdate;
	}
	
	private void OptionUpdate()
	{
		
	}
	
	private void OptionExit()
	{
		StateMethod = MenuEnter;
	}
		
	/// <summary>
	/// Asks for confirmation with the keyExitGame text. OnQuitYes quits the application and
	/// OnNoAlert returns to the main menu.
	/// </summary>
	private void QuitEnter()
	{
		HideAllPanel();
		guiAlert.Show(OnQuitYes, OnNoAlert, "keyExitGame");
		StateMethod = QuitUpdate;
	}
	
	private void QuitUpdate()
	{
	}
	
	private void QuitExit()
	{
	}
	
	private void RulesEnter()
	{
		// Rules are viewed with the menu camera turned 180 degrees about Y. RulesExit turns it
		// back by the same amount, so the two must stay paired.
		camMenu.transform.Rotate(new Vector3(0, 1, 0), 180);
		
		HideAllPanel();
		
		guiRules.Show();
		
		StateMethod = RulesUpdate;
	}
	
	private void RulesUpdate()
	{
	}
	
	private void RulesExit()
	{
		camMenu.transform.Rotate(new Vector3(0, 1, 0), 180);
		
		StateMethod = MenuEnter;
	}

	private void HubEnter()
	{
		HideAllPanel();
		
		guiHub.Show();
		
		StateMethod = HubUpdate;
	}
	
	private void HubUpdate()
	{
	}
	
	private void HubExit()
	{
		StateMethod = MenuEnter;
	}


	
	/// <summary>
	/// Hides all five panels. Every state that shows a panel calls this first, so at most one panel
	/// is visible.
	/// </summary>
	private void HideAllPanel()
	{
		guiAlert.Hide();
		guiMainMenu.Hide();
		guiOption.Hide();
		guiRules.Hide();
		guiHub.Hide();
	}
	
	private void OnPlay(object sender)
	{
		StateMethod = HubEnter;
	}

	private void OnSettings(object sender)
	{
		StateMethod = OptionEnter;
	}

	private void OnQuitGame(object sender)
	{
		StateMethod = QuitEnter;;
	}

	public void OnQuitYes(object sender)
	{
		Application.Quit();
	}
	                                                                   
	public void OnNoAlert(object sender)
	{
		StateMethod = MenuEnter;
	}
	
	private void OnSettingsClose(object sender)
	{
		StateMethod = MenuEnter;
	}
	
	private void OnOpenRules(object sender)
	{
		StateMethod = RulesEnter;
	}
	
	private void OnCloseRules(object sender)
	{
		StateMethod = RulesExit;
	}

	private void OnLoadBoss(object sender)
	{
		guiAlert.Show (OnStartBossYes, OnStartLevelNo, "keyStart");
	}

	private void OnLoadLevel(object sender)
	{
		guiAlert.Show (OnStartLevelYes, OnStartLevelNo, "keyStart");
	}

	/// <summary>
	/// The boss and normal launches differ only in the level name stored before the loader scene
	/// opens.
	/// </summary>
	public void OnStartBossYes(object sender)
	{
		PlayerPrefs.SetString("LevelToLoad", "Level1_2 - Boss");
		Application.LoadLevel("levelLoader");
	}

	public void OnStartLevelYes(object sender)
	{
		PlayerPrefs.SetString("LevelToLoad", "Level1_2");
		Application.LoadLevel("levelLoader");
	}
		
	public void OnStartLevelNo(object sender)
	{
		StateMethod = HubEnter;
	}
	
	private void OnHubClose(object sender)
	{
		StateMethod = MenuEnter;
	}
	                     
	/// <summary>
	/// The hub passes itself as sender. If the sender is not a GUI_LvlHub or its level name is
	/// empty, nothing happens and the hub stays open.
	/// </summary>
	private void OnLoadLvl(object sender)
	{
		GUI_LvlHub lHub = sender as GUI_LvlHub;
		if(lHub != null && lHub.sLaunchLvl != String.Empty)
		{
			PlayerPrefs.SetString("LevelToLoad", lHub.sLaunchLvl);
			Application.LoadLevel("levelLoader");
		}
	}
}
