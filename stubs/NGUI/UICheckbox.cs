// Stand-in for NGUI's UICheckbox (the NGUI package is not here).
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	private bool mChecked = true;
	private bool mStarted;

	/// <summary>
	/// Before Start, setting only stores the state. After it, a change sends functionName (with the
	/// new state) to eventReceiver.
	/// </summary>
	public bool isChecked
	{
		get { return mChecked; }
		set { Set(value); }
	}

	private void Start()
	{
		mStarted = true;
	}

	private void OnClick()
	{
		if (enabled) isChecked = !isChecked;
	}

	private void Set(bool state)
	{
		if (!mStarted)
		{
			mChecked = state;
		}
		else if (mChecked != state)
		{
			mChecked = state;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
		}
	}
}
