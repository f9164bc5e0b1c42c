/*
 * Builds the level-selection screen and turns clicks on its buttons into level-launch requests.
 * init instantiates the screen prefab and points every button tagged "button" at this object.
 * setupFull then fills the "offsetLevels2" child with one button per entry of dataLvl.Levels
 * except the last, each named after its level. A click maps the button name back to a level index:
 * the first level can always be launched, and any other only once the level before it is finished.
 * The chosen name sits in sLaunchLvl only while evtLoadLevel runs. Start must run before init,
 * since it sets dataLvl and goButtonList.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUI_LvlHub: GUI_ScreenBase
{
	// liste des GameObjects prefab boutons
	public GameObject goButtonRef;
	/// <summary>
	/// Every button created by the setup methods is appended here; this class never removes any.
	/// </summary>
	private List<GameObject> goButtonList;
	
	/// <summary>
	/// Level table and completion state, taken from the shared variable store in Start.
	/// </summary>
	private LANROREX_DataLevel dataLvl;
	
	[HideInInspector]
	public string sLaunchLvl;
	
	// events
	public event ButtonHandler evtLoadLevel;
	public event ButtonHandler evtBtnMenu;
	
	private void Start ()
	{
        dataLvl = LANROREX_StaticFunctions.GetVariableStore().scrptDataManager.scriptLevel;
		goButtonList = new List<GameObject>();
		sLaunchLvl = string.Empty;
	}
	
	private void Update ()
	{
	}

    public void init()
    {
        base.init();
        GameObject goThis = this.gameObject;
        // Sets the message target of every UIButtonMessage on tagged buttons to this object, so
        // their named calls such as OnBtnResume land here; the level buttons are only created
        // later, in setupFull, so this loop does not reach them.
        GameObject[] goArr = GameObject.FindGameObjectsWithTag("button");
        for (int i = 0; i < goArr.Length; i++)
        {
            UIButtonMessage[] ubArr = goArr[i].GetComponents<UIButtonMessage>();
            for (int j = 0; j < ubArr.Length; ++j)
            {
                ubArr[j].target = goThis;
            }
        }
        
		// The level buttons are parented under this child of the freshly instantiated screen.
		GameObject go = LANROREX_StaticFunctions.getChildByName(goConcreteGui, "offsetLevels2");
		
		setupFull(go);
        
        
        // Once the buttons exist, the whole grid moves up 128 units in world space and shrinks to
        // 70%, while the screen root is reset to unit scale.
        Vector3 pp = new Vector3(0f,0f,0f);
        pp = go.transform.position;
        pp.y += 128f;
        go.transform.position = pp;
        
        go.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
        goConcreteGui.transform.localScale = Vector3.one;
    }
	public void OnClickBtnLvl(GameObject sender)
	{
		// Example: a button named after Levels[3] gives index 3, then 2 after the decrement, so it
		// launches only if Levels[2] is finished; a name matching no level gives -1, then -2, and
		// the click is ignored.
		int id = findLevelId(sender.name);
		id--;
        if (id >= -1)
		{ 
			// The first level is launched without any completion check.
			if (id == -1)
			{ //0 tutorial
				sLaunchLvl = dataLvl.Levels[0].Name;
				if (evtLoadLevel != null) { evtLoadLevel(this); }
				sLaunchLvl = string.Empty;
			}
			else {
				id = Mathf.Clamp(id,0,dataLvl.Levels.Length-1);
				if (dataLvl.isFinished(dataLvl.Levels[id].Name))
				{
					// The button's own name is published here, which setupFull set to the level
					// name.
					sLaunchLvl = sender.name;
					if (evtLoadLevel != null) { evtLoadLevel(this); }
					sLaunchLvl = string.Empty;
				}
			}
		}
	}
	/// <summary>
	/// Linear search with exact name comparison; with duplicate names the first index wins, and -1
	/// means no match.
	/// </summary>
	public int findLevelId(string lvlName)
	{
		int nb = dataLvl.Levels.Length;
		for (int i = 0; i < nb; ++i)
		{
			if (dataLvl.Levels[i].Name == lvlName)
			{
				return i;
			}
		}
		return -1; // error
	}
	
    public void OnBtnResume()
    {
        if (evtBtnMenu != null) { evtBtnMenu(this); }
    }
	
	/// <summary>
	/// Lays the buttons out in two columns at world x -136 and 136, going down with a row pitch of
	/// 101 (85 plus 16).
	/// </summary>
	private void setupFull(GameObject goBtnOffset)
    {
        int nb = dataLvl.Levels.Length;
		
		// on dégage le tuto
		nb--;
        
        GameObject goTemp = null;
        GameObject goTempBg = null;
        GameObject goTempLbl = null;
		UISlicedSprite uiSptSldTemp = null;
		
        Vector3 vctTmp = new Vector3(0f,0f,0f);
        float offst = 0f;
        for (int i = 0; i < nb; ++i)
        {
            goTemp = Instantiate(goButtonRef) as GameObject;
			goTemp.name = ""+dataLvl.Levels[i].Name+"";
			
            goTemp.transform.parent = goBtnOffset.transform;
            
            vctTmp = goTemp.transform.position;
            
            // Even i go left and open a new row; odd i reuse that row. Trace: i=0 gives (-136, 0)
            // and offst becomes 1, i=1 gives (136, 0), i=2 gives (-136, -101) and offst becomes 2,
            // i=3 gives (136, -101).
            if ((i % 2) < 1)
            {
                vctTmp.y = (85f * offst + 16f * offst) * -1f;
                vctTmp.x = -136;
                offst++;
            }
            else
            {
                vctTmp.y = (85f * (offst-1f) + 16f * (offst-1f)) * -1f;
                vctTmp.x = 136;
            }
            
            goTemp.transform.position = vctTmp;
	
			UIButtonMessage ubm = goTemp.GetComponent<UIButtonMessage>();
            ubm.functionName = "OnClickBtnLvl";
            // Clicks reach OnClickBtnLvl through the NGUI event listener, which passes the button
            // as sender.
            UIEventListener.Get(goTemp).onClick += OnClickBtnLvl;
			
			// The first button keeps its prefab background; each later one is drawn unlocked or
			// locked by the same previous-level rule that OnClickBtnLvl applies.
			if (i > 0)
			{
				goTempBg = LANROREX_StaticFunctions.getChildByName(goTemp, "Background");
				uiSptSldTemp = goTempBg.GetComponent<UISlicedSprite>();
                int id = findLevelId(goTemp.name);
				id--;
				if (dataLvl.isFinished(dataLvl.Levels[id].Name))
				{
					uiSptSldTemp.spriteName = "Bt_Level_unlocked";
				}
				else
				{
					uiSptSldTemp.spriteName = "Bt_Level_locked";
				}
			}
            goTempLbl = LANROREX_StaticFunctions.getChildByName(goTemp, "Label");
			labelL10n lblLN = goTempLbl.GetComponent<labelL10n>();
			if (lblLN != null)
			{
				// Label keys follow the button position: lvl_0, lvl_1 and so on.
				lblLN.strKey = "lvl_"+i+"";
				lblLN.init();
			}
			
			goButtonList.Add(goTemp);
        }
        
    }
	/// <summary>
	/// Same as setupFull but in a single left column, each button 101 units below the previous one,
	/// so i=2 sits at (-136, -202).
	/// </summary>
	private void setupLite(GameObject goBtnOffset)
    {
        int nb = dataLvl.Levels.Length;
		
		// on dégage le tuto
		nb--;
        
        GameObject goTemp = null;
        GameObject goTempBg = null;
        GameObject goTempLbl = null;
		UISlicedSprite uiSptSldTemp = null;
		
        Vector3 vctTmp = new Vector3(0f,0f,0f);
        for (int i = 0; i < nb; ++i)
        {
            goTemp = Instantiate(goButtonRef) as GameObject;
			goTemp.name = ""+dataLvl.Levels[i].Name+"";
			
            goTemp.transform.parent = goBtnOffset.transform;
            
            vctTmp = goTemp.transform.position;
            
            {
                vctTmp.y = (85f * i + 16f * i) * -1f;
                vctTmp.x = -136f;
            }
            
            goTemp.transform.position = vctTmp;
	
			UIButtonMessage ubm = goTemp.GetComponent<UIButtonMessage>();
            ubm.functionName = "OnClickBtnLvl";
            UIEventListener.Get(goTemp).onClick += OnClickBtnLvl;
			
			if (i > 0)
			{
				goTempBg = LANROREX_StaticFunctions.getChildByName(goTemp, "Background");
				uiSptSldTemp = goTempBg.GetComponent<UISlicedSprite>();
                int id = findLevelId(goTemp.name);
				id--;
				if (dataLvl.isFinished(dataLvl.Levels[id].Name))
				{
					uiSptSldTemp.spriteName = "Bt_Level_unlocked";
				}
				else
				{
					uiSptSldTemp.spriteName = "Bt_Level_locked";
				}
			}
            goTempLbl = LANROREX_StaticFunctions.getChildByName(goTemp, "Label");
			labelL10n lblLN = goTempLbl.GetComponent<labelL10n>();
			if (lblLN != null)
			{
				lblLN.strKey = "lvl_"+i+"";
				lblLN.init();
			}
			
			goButtonList.Add(goTemp);
        }
        
    }
    /// <summary>
    /// Fills a right-hand column with placeholder buttons, one per level except the last, all named
    /// FreeUpdateSoon, always drawn locked and labelled by the lvl_Soon key; unless a level carries
    /// that name, a click finds no index and OnClickBtnLvl ignores it.
    /// </summary>
    private void setupComingSoon(GameObject goBtnOffset)
    {
        int nb = dataLvl.Levels.Length;
		// on dégage le tuto
		nb--;
        
        GameObject goTemp = null;
        GameObject goTempBg = null;
        GameObject goTempLbl = null;
		UISlicedSprite uiSptSldTemp = null;
		
        Vector3 vctTmp = new Vector3(0f,0f,0f);
        for (int i = 0; i < nb; ++i)
        {
            goTemp = Instantiate(goButtonRef) as GameObject;
			goTemp.name = "FreeUpdateSoon";
			
            goTemp.transform.parent = goBtnOffset.transform;
            
            vctTmp = goTemp.transform.position;
            {
                vctTmp.y = (85f * i + 16f * i) * -1f;
                vctTmp.x = 136f;
            }
            
            goTemp.transform.position = vctTmp;
	
			UIButtonMessage ubm = goTemp.GetComponent<UIButtonMessage>();
            ubm.functionName = "OnClickBtnLvl";
            UIEventListener.Get(goTemp).onClick += OnClickBtnLvl;
			
            goTempBg = LANROREX_StaticFunctions.getChildByName(goTemp, "Background");
            uiSptSldTemp = goTempBg.GetComponent<UISlicedSprite>();
            uiSptSldTemp.spriteName = "Bt_Level_locked";
            
            goTempLbl = LANROREX_StaticFunctions.getChildByName(goTemp, "Label");
			labelL10n lblLN = goTempLbl.GetComponent<labelL10n>();
			if (lblLN != null)
			{
				lblLN.strKey = "lvl_Soon";
				lblLN.init();
			}
			
			// The label shrinks to 75% and shifts 32 units right in world space; the same variable
			// is reused for the position.
			Vector3 scaleVec = goTempLbl.transform.localScale;
			scaleVec *= 0.75f;
			goTempLbl.transform.localScale = scaleVec;
			
			scaleVec = goTempLbl.transform.position;
			scaleVec.x += 32f;
			goTempLbl.transform.position = scaleVec;
			
			goButtonList.Add(goTemp);
        }
        
    }
}
