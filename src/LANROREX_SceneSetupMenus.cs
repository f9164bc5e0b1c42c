/*
 * Builds the logos, main menu, licence key and loader scenes, plus the GUI view prefabs that the
 * GUI_ screens are handed through goGuiPrefab. Each scene first calls Services; the two menu
 * scenes pass "MusicMenu" and also run Benchmark. Views are made only from the helpers at the end:
 * View makes the root on the GUI layer, Widget places children and copies the parent's layer down,
 * Label optionally localizes, and Button turns a label into a clickable message sender. Buttons
 * send methods by name, so the function names chosen here must match the screens' methods.
 */
#pragma warning disable 11001

using UnityEngine;

/// <summary>
/// The logos, main menu, licence and loader scenes, and the GUI views (prefabs) the GUI_ screens instantiate.
/// The screens of one scene share one object, so a button's message reaches every screen having that method.
/// </summary>
public static partial class LANROREX_SceneSetup
{
	//---------------------------------------------------------------------------------
	//	Scenes
	//---------------------------------------------------------------------------------
	static void Logos()
	{
		Services(string.Empty);
		// The logo list holds two 512x256 textures that are only created and named here.
		GUI_Logos scrptLogos = Shown("Logos", null, new Vector3(0f, 2f, -5f)).AddComponent<GUI_Logos>();
		scrptLogos.logoList = new LogoElement[] {
			new LogoElement { txLogo = new Texture2D(512, 256) { name = "Logo1" } },
			new LogoElement { txLogo = new Texture2D(512, 256) { name = "Logo2" } } };
	}

	static void MainMenu()
	{
		LANROREX_VariableStore store = Services("MusicMenu");
		// The menu scenes both build the benchmark decor and register the benchmark in the store
		// before any screen is added.
		Benchmark(store);

		GameObject goMenu = Obj("Menu", null);
		goMenu.AddComponent<LANROREX_Menu>();
		goMenu.AddComponent<GUI_MainMenu>().goGuiPrefab = ViewMainMenu();
		// the option screen before the rules: both take OnBtnMenu, and the rules' answer must come last
		goMenu.AddComponent<GUI_OptionStandalone>().goGuiPrefab = ViewOption(true);
		goMenu.AddComponent<GUI_AlertBox>().goGuiPrefab = ViewAlertBox();
		goMenu.AddComponent<GUI_Rules>().goGuiPrefab = ViewRules("OnBtnMenu");
		// The hub gets two prefabs: its own screen and the single level button it copies.
		GUI_LvlHub scrptHub = goMenu.AddComponent<GUI_LvlHub>();
		scrptHub.goGuiPrefab = ViewLvlHub();
		scrptHub.goButtonRef = ViewLvlButton();

		GUI_SkyBoxRandom scrptSky = Obj("SkyBox", null).AddComponent<GUI_SkyBoxRandom>();
		scrptSky.matSkyBoxList = new Material[] { new Material("SkyBox1"), new Material("SkyBox2") };

		GameObject goFps = Obj("lblFps", null);
		goFps.AddComponent<UILabel>();
		goFps.AddComponent<widgetFps>();
	}

	static void LicenceKey()
	{
		LANROREX_VariableStore store = Services("MusicMenu");
		Benchmark(store);

		GameObject goLicence = Obj("LicenceKey", null);
		goLicence.AddComponent<LANROREX_LicenceKey>();
		goLicence.AddComponent<GUI_LicenceKey>().goGuiPrefab = ViewLicenceKey();
		goLicence.AddComponent<GUI_AlertBox>().goGuiPrefab = ViewAlertBox();
	}

	static void Loader()
	{
		Services(string.Empty);
		Obj("LevelLoader", null).AddComponent<LANROREX_LevelLoader>();
		GameObject goLoading = Obj("lblLoading", null);
		// AddComponent returns the new UILabel, so the loading dots get the label on their own
		// object in one step.
		goLoading.AddComponent<GUI_LoadingDot>().lblLoading = goLoading.AddComponent<UILabel>();
	}

	/// <summary>The first-run benchmark, with the decor it switches: medium shown, high hidden until raised.</summary>
	static void Benchmark(LANROREX_VariableStore _store)
	{
		LANROREX_Benchmark scrptBench = Obj("Benchmark", null).AddComponent<LANROREX_Benchmark>();
		scrptBench.fUpdateInterval = 0.25f;
		// 32 entries, one per Unity layer, all left at 0.
		scrptBench.tLayersCullDistancesLow = new float[32];
		scrptBench.trsfBenchmarkObjs = Shown("BenchmarkObjs", null, new Vector3(0f, 0f, 10f)).transform;
		scrptBench.trsfMediumObjs = new Transform[] { Shown("DecorMedium", null, new Vector3(-4f, 0f, 10f)).transform };
		GameObject goHigh = Shown("DecorHigh", null, new Vector3(4f, 0f, 10f));
		goHigh.SetActive(false);
		scrptBench.trsfHighObjs = new Transform[] { goHigh.transform };
		_store.scrptBenchmark = scrptBench;
	}

	/// <summary>The screens of a level, on the level's game object (LANROREX_Game keeps the touch HUD).</summary>
	static void AddGameScreens(GameObject _goGame)
	{
		// One HUD prefab is shared by the touch and standalone game screens. Every other screen
		// gets its own view, using the level variants of options and rules.
		GameObject goHud = ViewGame();
		_goGame.AddComponent<GUI_GameTouch>().goGuiPrefab = goHud;
		_goGame.AddComponent<GUI_GameStandalone>().goGuiPrefab = goHud;
		_goGame.AddComponent<GUI_OptionStandalone>().goGuiPrefab = ViewOption();
		_goGame.AddComponent<GUI_GameOver>().goGuiPrefab = ViewGameOver();
		_goGame.AddComponent<GUI_EndLevel>().goGuiPrefab = ViewEndLevel();
		_goGame.AddComponent<GUI_AlertBox>().goGuiPrefab = ViewAlertBox();
		_goGame.AddComponent<GUI_Rules>().goGuiPrefab = ViewRules();
	}

	//---------------------------------------------------------------------------------
	//	Views
	//---------------------------------------------------------------------------------
	static GameObject ViewAlertBox()
	{
		// Alert and HUD views use eTweenScale groups, while menu and option views use
		// EN_UI_TWEEN_IDS. Both are cast to the int tween group.
		GameObject goView = View("GuiAlertBox", (int)eTweenScale.eTS_Close, (int)eTweenScale.eTS_Open);
		Label("LabelMessage", goView, 0f, 80f, "AlertBase");
		Button("btnYes", goView, -120f, -80f, "OnBtnYes", "btnYes");
		Button("btnNo", goView, 120f, -80f, "OnBtnNo", "btnNo");
		return goView;
	}

	static GameObject ViewMainMenu()
	{
		GameObject goView = View("GuiMainMenu", (int)EN_UI_TWEEN_IDS.TW_MAINMENU_CLOSE, (int)EN_UI_TWEEN_IDS.TW_MAINMENU_OPEN);
		Button("btnPlay", goView, 0f, 100f, "OnBtnPlay", "btnPlay");
		Button("btnOption", goView, 0f, 0f, "OnBtnOption", "btnOption");
		Button("btnQuit", goView, 0f, -100f, "OnBtnQuit", "btnQuit");
		return goView;
	}

	/// <summary>The options: the main menu's go back without asking, the level's resume, retry or leave.</summary>
	static GameObject ViewOption(bool _bMainMenu = false)
	{
		GameObject goView = View("GuiOption", (int)EN_UI_TWEEN_IDS.TW_OPTION_CLOSE, (int)EN_UI_TWEEN_IDS.TW_OPTION_OPEN);
		// View adds the closing TweenScale first and the opening one second, so index 1 is the
		// opening tween. OnOpenOption is therefore called when the option view finishes opening.
		goView.GetComponents<TweenScale>()[1].callWhenFinished = "OnOpenOption";
		Label("lblOptionTitle", goView, 0f, 200f, "optionTitle");
		// Each checkbox sits on its label's object and names the method it reports to.
		Label("CheckboxSound", goView, 0f, 100f, "optSound").gameObject.AddComponent<UICheckbox>().functionName = "OnCheckboxSound";
		Label("CheckboxBlood", goView, 0f, 0f, "optBlood").gameObject.AddComponent<UICheckbox>().functionName = "OnCheckboxBlood";
		Button("btnRules", goView, 0f, -100f, "OnOpenRules", "btnRules");
		// The main menu variant has one back button at y -200. The level variant puts resume,
		// retry and menu in a row at x -240, 0 and 240.
		if (_bMainMenu)
		{
			Button("btnBack", goView, 0f, -200f, "OnBtnMenuBack", "btnBack");
		}
		else
		{
			Button("btnResume", goView, -240f, -200f, "OnBtnResume", "btnResume");
			Button("btnRetry", goView, 0f, -200f, "OnBtnRetry", "btnRetry");
			Button("btnMenu", goView, 240f, -200f, "OnBtnMenu", "btnMenu");
		}
		return goView;
	}

	/// <summary>The rules; the back button sends OnBtnMenu in the main menu, OnBtnResume in a level.</summary>
	static GameObject ViewRules(string _sBackFunction = "OnBtnResume")
	{
		// A group of -1 makes View skip both tweens, so the rules view opens and closes without
		// scaling.
		GameObject goView = View("GuiRules", -1, -1);
		Label("lblRulesTitle", goView, 0f, 200f, "rulesTitle");
		Label("lblRulesText", goView, 0f, 0f, "rulesText");
		Button("btnBack", goView, 0f, -200f, _sBackFunction, "btnBack");
		return goView;
	}

	static GameObject ViewLvlHub()
	{
		GameObject goView = View("GuiLvlHub", -1, -1);
		Label("lblHubTitle", goView, 0f, 250f, "hubTitle");
		// An empty child placed at the view's centre, with no component of its own.
		Widget("offsetLevels2", goView, 0f, 0f);
		// Like the level rules, the hub's back button sends OnBtnResume.
		Button("btnBack", goView, 0f, -250f, "OnBtnResume", "btnBack");
		return goView;
	}

	/// <summary>A level button: the hub names it after its level and sets its function and label key.</summary>
	static GameObject ViewLvlButton()
	{
		GameObject goView = View("BtnLevel", -1, -1);
		goView.AddComponent<UIButtonMessage>();
		Widget("Background", goView, 0f, 0f).AddComponent<UISlicedSprite>().spriteName = "Bt_Level_unlocked";
		Label("Label", goView, 0f, 0f, "lvl_0");
		return goView;
	}

	static GameObject ViewLicenceKey()
	{
		GameObject goView = View("GuiLicenceKey", (int)eTweenScale.eTS_Close, (int)eTweenScale.eTS_Open);
		Label("lblLicenceTitle", goView, 0f, 150f, "licenceTitle");
		// The key label has no localization key and sits at the origin of its inputOffset parent
		// widget.
		Label("lblKey", Widget("inputOffset", goView, 0f, 0f), 0f, 0f, null);
		Button("btnValidate", goView, 0f, -150f, "OnValidateKey", "btnValidate");
		return goView;
	}

	/// <summary>The HUD: stick and widgets on the left, fire, action and pause on the right.</summary>
	static GameObject ViewGame()
	{
		GameObject goView = View("GuiGame", (int)eTweenScale.eTS_Close, (int)eTweenScale.eTS_Open);
		// Children are placed relative to their anchor. The joystick at (80, -260) under the left
		// anchor at x -560 lands at (-480, -260) in the view.
		GameObject goLeft = Anchor("AnchorLeft", goView, -560f);
		Widget("Joystick", goLeft, 80f, -260f).AddComponent<UIJoystick>();
		GameObject goAmmo = Widget("ammoWidget", goLeft, 40f, 300f);
		goAmmo.AddComponent<UISprite>().spriteName = "Hud_Ammo";
		// Ammo and armor labels carry no key, so they get no labelL10n.
		Label("lblAmmo", goAmmo, 40f, 0f, null);
		GameObject goArmor = Widget("armorWidget", goLeft, 160f, 300f);
		goArmor.AddComponent<UISprite>().spriteName = "Hud_Armor";
		Label("lblArmor", goArmor, 40f, 0f, null);
		GameObject goRight = Anchor("AnchorRight", goView, 560f);
		// Fire and action are press buttons: for example, btnFire sends OnBtnFire when pressed and
		// OnBtnFireRelease when released.
		PressButton("btnFire", goRight, -40f, -280f, "OnBtnFire", "OnBtnFireRelease", "btnFire");
		PressButton("btnAction", goRight, -40f, -160f, "OnBtnAction", "OnBtnActionRelease", "btnAction");
		Button("btnPause", goRight, -40f, 300f, "OnBtnPause", "btnPause");
		Label("lblMessage", goView, 0f, 150f, null);
		return goView;
	}

	static GameObject ViewGameOver()
	{
		GameObject goView = View("GuiGameOver", (int)eTweenScale.eTS_Close, (int)eTweenScale.eTS_Open);
		Label("lblGameOver", goView, 0f, 150f, "gameOverTitle");
		// Game over uses its own OnClick names, while the end level view sends OnNextLevel,
		// OnRetry and OnMenu. Each must match its screen's methods.
		Button("btnRetry", goView, -240f, -150f, "OnClickRetry", "btnRetry");
		Button("btnMenu", goView, 0f, -150f, "OnClickMM", "btnMenu");
		Button("btnQuit", goView, 240f, -150f, "OnClickQuit", "btnQuit");
		return goView;
	}

	static GameObject ViewEndLevel()
	{
		GameObject goView = View("GuiEndLevel", (int)eTweenScale.eTS_Close, (int)eTweenScale.eTS_Open);
		Label("lblEndLevel", goView, 0f, 250f, "endLevelTitle");
		Label("lblTime", goView, -120f, 120f, "endTime");
		Label("lblDynaTIME", goView, 120f, 120f, null);
		Label("lblKill", goView, -120f, 40f, "endKill");
		Label("lblDynaKILL", goView, 120f, 40f, null);
		Label("lblSecret", goView, -120f, -40f, "endSecret");
		Label("lblDynaSecret", goView, 120f, -40f, null);
		// Here next is on the right and menu on the left, the reverse of the game over row.
		Button("btnNext", goView, 240f, -200f, "OnNextLevel", "btnNext");
		Button("btnRetry", goView, 0f, -200f, "OnRetry", "btnRetry");
		Button("btnMenu", goView, -240f, -200f, "OnMenu", "btnMenu");
		return goView;
	}

	//---------------------------------------------------------------------------------
	//	View building blocks
	//---------------------------------------------------------------------------------
	/// <summary>A view on the GUI layer, with its closing and opening TweenScale (group -1: none), played by code only.</summary>
	static GameObject View(string _sName, int _iCloseGroup, int _iOpenGroup)
	{
		GameObject goView = Prefab(_sName);
		goView.layer = LayerMask.NameToLayer("GUI");
		// Only the closing group is tested: a negative value skips both tweens, and the opening
		// group is never checked on its own.
		if (_iCloseGroup >= 0)
		{
			// Scaling runs between full size and 0.01 on x and y, with z kept at 1.
			Tween(goView, _iCloseGroup, Vector3.one, new Vector3(0.01f, 0.01f, 1f));
			Tween(goView, _iOpenGroup, new Vector3(0.01f, 0.01f, 1f), Vector3.one);
		}
		return goView;
	}

	static void Tween(GameObject _goView, int _iGroup, Vector3 _v3From, Vector3 _v3To)
	{
		TweenScale tw = _goView.AddComponent<TweenScale>();
		tw.from = _v3From;
		tw.to = _v3To;
		tw.duration = 0.2f;
		tw.tweenGroup = _iGroup;
		// Each tween lasts 0.2 seconds and is added disabled, so it waits until code starts it.
		tw.enabled = false;
	}

	static GameObject Widget(string _sName, GameObject _goParent, float _fX, float _fY)
	{
		GameObject go = Obj(_sName, _goParent.transform, new Vector3(_fX, _fY, 0f));
		// Copying the parent's layer keeps every nested widget, such as a label under an anchor,
		// on the view's GUI layer.
		go.layer = _goParent.layer;
		return go;
	}

	static GameObject Anchor(string _sName, GameObject _goParent, float _fX)
	{
		GameObject go = Widget(_sName, _goParent, _fX, 0f);
		// Anchors are marked with the "anchor" tag and carry a UIAnchor.
		go.tag = "anchor";
		go.AddComponent<UIAnchor>();
		return go;
	}

	/// <summary>A label, localized when a key is given.</summary>
	static UILabel Label(string _sName, GameObject _goParent, float _fX, float _fY, string _sKey)
	{
		GameObject go = Widget(_sName, _goParent, _fX, _fY);
		UILabel lbl = go.AddComponent<UILabel>();
		// With a null key the label gets no labelL10n component and its text is left unset here.
		if (_sKey != null)
			go.AddComponent<labelL10n>().strKey = _sKey;
		return lbl;
	}

	/// <summary>A button (tagged for the screens to retarget) sending _sFunction on click; its label is on it.</summary>
	static GameObject Button(string _sName, GameObject _goParent, float _fX, float _fY, string _sFunction, string _sKey)
	{
		// The button is built on its label, so text and click handler share one object, and _sKey
		// localizes the button's text.
		GameObject go = Label(_sName, _goParent, _fX, _fY, _sKey).gameObject;
		go.tag = "button";
		go.AddComponent<UIButtonMessage>().functionName = _sFunction;
		return go;
	}

	/// <summary>A button sending _sPress when pressed and _sRelease when released.</summary>
	static void PressButton(string _sName, GameObject _goParent, float _fX, float _fY, string _sPress, string _sRelease, string _sKey)
	{
		GameObject go = Button(_sName, _goParent, _fX, _fY, _sPress, _sKey);
		// The message component added by Button is switched to fire on press, and a second
		// UIButtonMessage on the same object fires _sRelease on release.
		go.GetComponent<UIButtonMessage>().trigger = UIButtonMessage.Trigger.OnPress;
		UIButtonMessage ubm = go.AddComponent<UIButtonMessage>();
		ubm.functionName = _sRelease;
		ubm.trigger = UIButtonMessage.Trigger.OnRelease;
	}
}
