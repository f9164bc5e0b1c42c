/*
 * Drives the in-game HUD and turns its button presses into events. init picks the opening and
 * closing tweens and points every active "button"-tagged UIButtonMessage at this object, and each
 * On… handler only raises its matching event. setupLabel binds the ammo, message and armor labels
 * and saves the ammo widget's position. updateAmmoCount and updateArmorCount show or hide their
 * widgets and move the armor widget into the ammo slot when ammo is hidden. ShowMessage shows
 * localized text with substitutions, a coroutine clears it after two seconds, and Show re-applies
 * widget visibility when returning to play.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GUI_Game : GUI_ScreenBase 
{
    public event ButtonHandler evtBtnPause = null;
    public event ButtonHandler evtBtnAction = null;
    public event ButtonHandler evtBtnActionRelease = null;
    public event ButtonHandler evtBtnFire = null;
    public event ButtonHandler evtBtnFireRelease = null;

    protected TweenScale twOpeningTween;
    protected TweenScale twClosingTween;

    private UILabel     uiLabelAmmo;
    private UILabel     uiLabelMessager;
    private UILabel     uiLabelArmor;

    private Vector3     v3AmmoPosition;
    private Vector3     v3ArmorPosition;

    private bool        bAmmoVisible = true;
    private bool        bArmorVisible = true;
	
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

        //Tween
        twOpeningTween = null;
        twClosingTween = null;
        TweenScale[] arrTween = goConcreteGui.GetComponents<TweenScale>();
        foreach (TweenScale twTween in arrTween)
        {
            if (twTween.tweenGroup == (int)eTweenScale.eTS_Close)
            {
                // The closing tween reports to this object, but no finish method name is set for
                // it here.
                twTween.eventReceiver = goMe;
                twClosingTween = twTween;
            }
            else if (twTween.tweenGroup == (int)eTweenScale.eTS_Open)
            {
                twOpeningTween = twTween;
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
    }

    public void setupLabel()
    {
        GameObject goAmmo = LANROREX_StaticFunctions.getChildByName(goConcreteGui, "lblAmmo");
        if (goAmmo != null)
        {
            uiLabelAmmo = goAmmo.GetComponent<UILabel>();
            // A count of -1 hides the ammo widget until a real count arrives.
            updateAmmoCount(-1);
        }
        else
            Debug.LogError("lblAmmo not found!");
        
        //Save original position
        goAmmo = LANROREX_StaticFunctions.getChildByName(goConcreteGui, "ammoWidget");
        // The saved position becomes the armor widget's slot whenever ammo is hidden. Unlike the
        // labels, this lookup has no null check.
        v3AmmoPosition = goAmmo.transform.localPosition;

        //Message
        GameObject goMsg = LANROREX_StaticFunctions.getChildByName(goConcreteGui, "lblMessage");
        if (goMsg != null)
        {
            uiLabelMessager = goMsg.GetComponent<UILabel>();
            uiLabelMessager.text = string.Empty;
        }
        else
            Debug.LogError("lblMessage not found!");

        goMsg = LANROREX_StaticFunctions.getChildByName(goConcreteGui, "lblArmor");
        if (goMsg != null)
        {
            uiLabelArmor = goMsg.GetComponent<UILabel>();
            uiLabelArmor.text = string.Empty;
        }
        else
            Debug.LogError("lblArmor not found!");

        // The armor display starts at 2, which shows "x2".
        updateArmorCount(2);
    }

    public void ShowMessage(string _str, bool _bisKey = true, Hashtable variables = null)
    {
        // When _bisKey is true, _str is a key resolved through Language.Get; otherwise it is shown
        // as given.
        string sStringToShow = (_bisKey)? Language.Get(_str): _str;
        uiLabelMessager.text = replaceValues(sStringToShow, variables);
        // The pending erase is cancelled and restarted by name, so each new message gets the full
        // two seconds.
        StopCoroutine("DelayEraseMessage");
        StartCoroutine("DelayEraseMessage");
    }

    private string replaceValues(string _strInput, Hashtable variables = null) 
    {
        // "--" becomes a line break, then each %%key%% is replaced by its value. For example,
        // "Ammo: %%n%%" with n=5 becomes "Ammo: 5". With null variables only the line breaks are
        // applied.
        string sStringToShow = _strInput.Replace("--", "\n");

        if (variables != null) 
        {
            foreach (DictionaryEntry entry in variables) 
            {
                sStringToShow = sStringToShow.Replace("%%" + entry.Key.ToString() + "%%", entry.Value.ToString() + string.Empty);
            }
        }

        return sStringToShow;
    }

    System.Collections.IEnumerator DelayEraseMessage()
    {
        // WaitForSeconds runs on scaled time, so at a timeScale of 0 the message is not cleared.
        yield return new WaitForSeconds(2);

        uiLabelMessager.text = string.Empty;
    }

    public void updateAmmoCount(int _iCount)
    {
        // Ammo hides only for negative counts, so 0 still shows "x0". Armor, by contrast, hides at
        // 0.
        bAmmoVisible = _iCount >= 0;
        this.uiLabelAmmo.text = (bAmmoVisible) ? "x" + _iCount + string.Empty : string.Empty;
        GameObject go = LANROREX_StaticFunctions.getChildByName(goConcreteGui, "ammoWidget");
        NGUITools.SetActive(go, bAmmoVisible);
        armorWidgetOffset();
    }

    public void updateArmorCount(int _iCount)
    {
        bArmorVisible = _iCount > 0;
        this.uiLabelArmor.text = (bArmorVisible)? "x" + _iCount + string.Empty : string.Empty;
        GameObject go = LANROREX_StaticFunctions.getChildByName(goConcreteGui, "armorWidget");
        NGUITools.SetActive(go, bArmorVisible);
        armorWidgetOffset();
    }

    private void armorWidgetOffset()
    {
        GameObject go;
        // With ammo hidden and armor shown, armor takes the ammo slot. With both shown, armor sits
        // at the fixed (160, -64, 0). With armor hidden, its position is left unchanged.
        if (!bAmmoVisible && bArmorVisible)
        {
            go = LANROREX_StaticFunctions.getChildByName(goConcreteGui, "armorWidget");
            go.transform.localPosition = v3AmmoPosition;
        }
        else if (bAmmoVisible && bArmorVisible)
        {
            go = LANROREX_StaticFunctions.getChildByName(goConcreteGui, "armorWidget");
            go.transform.localPosition = new Vector3(160, -64,0);
        }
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

        //For PAUSE Resume
        GameObject go = LANROREX_StaticFunctions.getChildByName(goConcreteGui, "ammoWidget");
        NGUITools.SetActive(go, bAmmoVisible);
        GameObject goA = LANROREX_StaticFunctions.getChildByName(goConcreteGui, "armorWidget");
        NGUITools.SetActive(goA, bArmorVisible);
    }
        
    public void HideTransition()
    {
        this.goConcreteGui.transform.localScale = Vector3.one;
        activeChild(this.goConcreteGui, true);
        if (this.twClosingTween != null)
        {
            this.twClosingTween.Reset();
            this.twClosingTween.enabled = true;
            this.twClosingTween.Play(true);
        }
    }

    public virtual void OnBtnPause()
    {
        //Invoke action
        if (evtBtnPause != null)
        {
            evtBtnPause(this);
        }
    }

    public virtual void OnBtnAction()
    {
        //Invoke action
        if (evtBtnAction != null)
        {
            evtBtnAction(this);
        }
    }

    public virtual void OnBtnActionRelease()
    {
        //Invoke action
        if (evtBtnActionRelease != null)
        {
            evtBtnActionRelease(this);
        }
    }

    public virtual void OnBtnFire()
    {
        //Invoke action
        if (evtBtnFire != null)
        {
            evtBtnFire(this);
        }
    }

    public virtual void OnBtnFireRelease()
    {
        //Invoke action
        if (evtBtnFireRelease != null)
        {
            evtBtnFireRelease(this);
        }
    }

    /// <summary>
    /// The sender signature lets this be attached as a handler, and it is treated as a pause press.
    /// </summary>
    public void EscListener(object sender)
    {
        OnBtnPause();
    }
}
