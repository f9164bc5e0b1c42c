/*
 * Main menu screen that passes its Play, Option and Quit buttons on to listeners as events. init
 * instantiates the screen prefab and makes this object the event receiver of the menu-close scale
 * tween. It also becomes the message target of every button tagged "button", so their messages
 * arrive at OnBtnPlay, OnBtnOption and OnBtnQuit. Each of these raises the matching event only if
 * it has subscribers.
 */
using UnityEngine;

public class GUI_MainMenu: GUI_ScreenBase
{
	// events
	public event ButtonHandler evtBtnPlay;
	public event ButtonHandler evtBtnOption;
    public event ButtonHandler evtBtnQuit;
	
	protected TweenScale twOpeningTween;
	
    private void Start ()
    {
    }
	
    private void Update ()
    {
    }
    
    public void init()
    {
		base.init();
        GameObject goThis = this.gameObject;
		
		// Cleared on each init; Show replays it only when it is non-null.
		twOpeningTween = null;
        TweenScale[] twMainMenuScale = goConcreteGui.GetComponents<TweenScale>();
		foreach (TweenScale twScale in twMainMenuScale)
		{
			if (twScale.tweenGroup == (int)EN_UI_TWEEN_IDS.TW_MAINMENU_CLOSE)
			{
				twScale.eventReceiver = goThis;
			}
			else if (twScale.tweenGroup == (int)EN_UI_TWEEN_IDS.TW_MAINMENU_OPEN)
			{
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
        
    }
    
    public void Show()
    {
		// Scale is reset before the hierarchy is switched back on, then any opening tween restarts
		// from its beginning.
		goConcreteGui.transform.localScale = Vector3.one;
        activeChild(goConcreteGui, true);
		
		if (twOpeningTween != null)
		{
			twOpeningTween.Reset();
			twOpeningTween.enabled = true;
			twOpeningTween.Play(true);
		}
    }
 	

    public virtual void OnBtnPlay()
    {
        if (evtBtnPlay != null) { evtBtnPlay(this); }
	}
    public virtual void OnBtnOption()
    {
        if (evtBtnOption != null) { evtBtnOption(this); }
    }
    public virtual void OnBtnQuit()
    {
        if (evtBtnQuit != null) { evtBtnQuit(this); }
    }
    
}
