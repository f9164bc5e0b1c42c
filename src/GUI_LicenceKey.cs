/*
 * Licence key screen with Play, Option and Quit buttons that each raise an event. init points
 * every active tagged button at this object and takes inputKey as the first UILabel found under
 * the "inputOffset" child. inputKey is public so other code can read the entered key. Show resets
 * the scale, activates the GUI and plays the opening tween if one is set.
 */
using UnityEngine;

public class GUI_LicenceKey : GUI_ScreenBase 
{
    public event ButtonHandler evtBtnPlay = null;
    public event ButtonHandler evtBtnOption = null;
    public event ButtonHandler evtBtnQuit = null;

    protected TweenScale twOpeningTween;
    public UILabel inputKey;
	
	// Use this for initialization
	void Start ()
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

        //Tween
        twOpeningTween = null;
        // Only closing tweens are touched here, getting this object as receiver. No opening tween
        // is picked up, so Show skips its tween branch unless twOpeningTween is assigned
        // elsewhere.
        TweenScale[] arrTween = goConcreteGui.GetComponents<TweenScale>();
        foreach (TweenScale twTween in arrTween)
        {
            if (twTween.tweenGroup == (int)eTweenScale.eTS_Close)
            {
                twTween.eventReceiver = goMe;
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

        //Find key offset
        GameObject huelKey = LANROREX_StaticFunctions.getChildByName(goConcreteGui, "inputOffset");
        // GetComponentInChildren also checks huelKey itself first. The lookup above has no null
        // check, so the "inputOffset" child must exist.
        inputKey = huelKey.GetComponentInChildren<UILabel>();
    }

    public void Show()
    {
        this.goConcreteGui.transform.localScale = Vector3.one;
        activeChild(this.goConcreteGui, true);
        if (this.twOpeningTween != null)
        {
            this.twOpeningTween.Reset();
            this.twOpeningTween.enabled = true;
            this.twOpeningTween.Play(true);
        }
    }

    public virtual void OnBtnPlay()
    {
        //Invoke action
        if (evtBtnPlay != null)
        {
            evtBtnPlay(this);
        }
    }

    public virtual void OnBtnOption()
    {
        //Invoke action
        if (evtBtnOption != null)
        {
            evtBtnOption(this);
        }
    }

    public virtual void OnBtnQuit()
    {
        //Invoke action
        if (evtBtnQuit != null)
        {
            evtBtnQuit(this);
        }
    }
}
