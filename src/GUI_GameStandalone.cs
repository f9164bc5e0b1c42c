using UnityEngine;

/// <summary>
/// Each override only forwards to GUI_Game. OnBtnActionRelease is not overridden, so the base
/// version runs.
/// </summary>
public class GUI_GameStandalone : GUI_Game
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

    public override void OnBtnFire()
    {
        base.OnBtnFire();
    }

    public override void OnBtnFireRelease()
    {
        base.OnBtnFireRelease();
    }
}
