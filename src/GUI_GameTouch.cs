/*
 * A touch HUD variant of GUI_Game. All five button overrides simply call the base handlers, so
 * behaviour is the same as the base HUD.
 */
using UnityEngine;

public class GUI_GameTouch : GUI_Game
{
	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update() 
    {
	}

    public override void OnBtnPause()
    {
        base.OnBtnPause();
    }

    public override void OnBtnAction()
    {
        base.OnBtnAction();
    }

    public override void OnBtnActionRelease()
    {
        base.OnBtnActionRelease();
    }

    public override void OnBtnFire()
    {
        base.OnBtnFire();
    }

    public override void OnBtnFireRelease()
    {
        base.OnBtnFireRelease();
    }
}
