/*
 * Shows a yes/no question panel with scale tweens and relays the two button presses to listeners
 * given by the caller. init must run first to find the tweens and retarget the buttons, and
 * setupLabel must run before the listener overload of Show, which writes the message key into the
 * label it found. That overload subscribes the listeners to messageYes and messageNo and keeps
 * them so Hide or HideTransition can remove the same delegates.
 */
#pragma warning disable 11001

using UnityEngine;

/// <summary>
/// GUI_AlertBox.
/// affichage d'une question avec deux choix reponse.
/// </summary>

public class GUI_AlertBox : GUI_ScreenBase {
	//Delegue
	public delegate void alertMsg(object sender);
	public event alertMsg messageYes;
	public event alertMsg messageNo;
	/// <summary>
	/// Stored copies of the delegates added in Show, needed because -= must receive the same
	/// delegates to remove them.
	/// </summary>
	private alertMsg yesListener;
	private alertMsg noListener;
	//Propriete
	protected TweenScale twOpeningTween;
	protected TweenScale twClosingTween;
	
	private labelL10n l10nMessage;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	//--------------------------------------------------------------------------

	public void init() {
		base.init();
		
		GameObject curGO = gameObject;
		//tweenScale
		twOpeningTween = null; twClosingTween = null;
		// Tweens are told apart by tweenGroup; if two share a group, the last one found is kept.
		TweenScale[] allTweens = goConcreteGui.GetComponents<TweenScale>();
		foreach (TweenScale tw in allTweens) {
			if (tw.tweenGroup == (int)eTweenScale.eTS_Close) {
				// When the closing tween finishes it calls AlertExit on this object.
				tw.eventReceiver = curGO; tw.callWhenFinished = "AlertExit";
				twClosingTween = tw;
			}
			else if (tw.tweenGroup == (int)eTweenScale.eTS_Open) {
				twOpeningTween = tw;
			}
		}
		//message box listener
		GameObject[] allButton = GameObject.FindGameObjectsWithTag("button");
		for (int i = 0; i < allButton.Length; i++) {
			UIButtonMessage[] arrayMessage = allButton[i].GetComponents<UIButtonMessage>();
			for (int j = 0; j < arrayMessage.Length; j++) {
				arrayMessage[j].target = curGO;
			}
		}
	}

	public void setupLabel() {
		GameObject goLabel = null;
		goLabel = LANROREX_StaticFunctions.getChildByName (goConcreteGui, "LabelMessage");
		if(goLabel != null) {
			l10nMessage = goLabel.GetComponent<labelL10n>();
		} else {
			Debug.LogError("LabelMessage not found!");
		}
	}

	public void Show()
	{
		goConcreteGui.transform.localScale = Vector3.one;
		activeChild(goConcreteGui, true);
		
		if (twOpeningTween != null) {
			twOpeningTween.Reset();
			twOpeningTween.enabled = true;
			twOpeningTween.Play(true);
		}
	}

	public void Show(alertMsg _yesListener, alertMsg _noListener, string messageKey = "AlertBase")
	{
		yesListener = _yesListener;
		noListener = _noListener;
		messageYes += yesListener;
		messageNo += noListener;
		l10nMessage.strKey = messageKey;
		l10nMessage.init();
		goConcreteGui.transform.localScale = Vector3.one;
		activeChild(goConcreteGui, true);
		
		if (twOpeningTween != null) {
			twOpeningTween.Reset();
			twOpeningTween.enabled = true;
			twOpeningTween.Play(true);
		}
	}

	public void Hide()
	{
		base.Hide();
		
		messageYes -= yesListener;
		messageNo -= noListener;
	}

	public void HideTransition()
	{
		// The panel is kept active here so the closing tween is visible while it plays.
		goConcreteGui.transform.localScale = Vector3.one;
		activeChild(goConcreteGui, true);
		
		if (twClosingTween != null) {
			twClosingTween.Reset();
			twClosingTween.enabled = true;
			twClosingTween.Play(true);
		}
		
		messageYes -= yesListener;
		messageNo -= noListener;
	}

	//--------------------------------------------------------------------------

	public virtual void OnBtnYes() {
		if (messageYes != null) messageYes(this);
	}

	public virtual void OnBtnNo() {
		if (messageNo != null) messageNo(this);
	}
}
