/*
 * Rules screen that passes its Menu and Resume buttons on as events. init instantiates the prefab
 * and points every button tagged "button" at this object, so their messages reach OnBtnMenu and
 * OnBtnResume.
 */
using UnityEngine;

public class GUI_Rules: GUI_ScreenBase
{
	// events
	public event ButtonHandler evtBtnMenu;
    public event ButtonHandler evtBtnResume;
	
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
		// Unlike the other screens, it opens at 80% width and height.
		goConcreteGui.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
        activeChild(goConcreteGui, true);
    }
 	

    public virtual void OnBtnMenu()
    {
        if (evtBtnMenu != null) { evtBtnMenu(this); }
	}
    public virtual void OnBtnResume()
    {
        if (evtBtnResume != null) { evtBtnResume(this); }
    }
    
}
