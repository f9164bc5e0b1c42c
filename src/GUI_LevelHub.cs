/*
 * Level-selection hub that raises events for level, boss and menu buttons. init points every
 * tagged button at this object, finds the boss button's sliced sprite, and reads BossUnlocked from
 * PlayerPrefs to set both the unlock flag and the locked or unlocked sprite. OnLvl and OnBtnResume
 * always raise their events, while OnBoss does so only when the boss is unlocked.
 */
using UnityEngine;

public class GUI_LevelHub : GUI_ScreenBase 
{
    public event ButtonHandler evtLoadLevel = null;
    public event ButtonHandler evtLoadBoss = null;
    public event ButtonHandler evtBtnMenu = null;

    private bool bBossUnlocked;
    private UISlicedSprite          bossBackgroundButton;
	
	// Use this for initialization
    void Start()
    {
	}
	
	// Update is called once per frame
    void Update() 
    {
	
	}

    public void init()
    {
        base.init();

        //Global ref.
        GameObject goMe = this.gameObject;
        
        //Button
        GameObject[] markers = GameObject.FindGameObjectsWithTag("button");
        for (int i = 0; i < markers.Length; i++)
        {
            UIButtonMessage[] arrButton = markers[i].GetComponents<UIButtonMessage>();
            for (int j = 0; j < arrButton.Length; j++)
                arrButton[j].target = goMe;
            // bossBackgroundButton is assigned only if an active tagged object is named exactly
            // Button3Boss. The sprite assignments below rely on it.
            if(markers[i].name == "Button3Boss")
            {
                Debug.Log("bossBackgroundButton Found!!");
                bossBackgroundButton = markers[i].GetComponentInChildren<UISlicedSprite>();
            }
        }

        // Any stored value above 0 counts as unlocked. A missing key defaults to 0, which means
        // locked.
        if (PlayerPrefs.GetInt("BossUnlocked", 0) > 0)
        {
            bBossUnlocked = true;
            bossBackgroundButton.spriteName = "Bt_Level_unlocked";
        }
        else
        {
            bBossUnlocked = false;
            bossBackgroundButton.spriteName = "Bt_Level_locked";
        }
    }

    public void OnBoss()
    {
        // While the boss is locked, the press is silently ignored.
        if (bBossUnlocked)
        {
            //Invoke action
            if (evtLoadBoss != null)
            {
                evtLoadBoss(this);
            }
        }
    }

    public void OnLvl()
    {
        //Invoke action
        if (evtLoadLevel != null)
        {
            evtLoadLevel(this);
        }
    }

    public void OnBtnResume()
    {
        //Invoke action
        if (evtBtnMenu != null)
        {
            evtBtnMenu(this);
        }
    }
}
