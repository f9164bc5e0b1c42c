// Stand-in for NGUI's TweenScale (the NGUI package is not here): a linear, play-once scale tween.
// As NGUI's tweens, it ignores Time.timeScale, so menu tweens run during a pause.
using UnityEngine;

public class TweenScale : MonoBehaviour
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
	public float duration = 1f;
	public int tweenGroup;
	public GameObject eventReceiver;
	public string callWhenFinished;

	private float mAmountPerDelta = 1f;
	private float mFactor;
	private float mLastTime;

	private float amountPerDelta
	{
		get
		{
			float f = (duration > 0f) ? 1f / duration : 1000f;
			return (mAmountPerDelta < 0f) ? -f : f;
		}
	}

	private void OnEnable()
	{
		mLastTime = Time.realtimeSinceStartup;
	}

	private void Start()
	{
		Update();
	}

	/// <summary>
	/// Advances with real time. At the end the last scale is set, callWhenFinished is sent (with this
	/// tween) to eventReceiver, and the tween disables itself.
	/// </summary>
	private void Update()
	{
		float now = Time.realtimeSinceStartup;
		float delta = Mathf.Min(Mathf.Max(0f, now - mLastTime), 1f);
		mLastTime = now;
		mAmountPerDelta = amountPerDelta;
		mFactor += mAmountPerDelta * delta;
		if (mFactor > 1f || mFactor < 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			if ((mFactor == 1f && mAmountPerDelta > 0f) || (mFactor == 0f && mAmountPerDelta < 0f))
				enabled = false;
		}
		else Sample(mFactor);
	}

	private void Sample(float factor)
	{
		transform.localScale = from * (1f - factor) + to * factor;
	}

	/// <summary>Back to the start of the current direction, showing the first frame.</summary>
	public void Reset()
	{
		mFactor = (mAmountPerDelta < 0f) ? 1f : 0f;
		Sample(mFactor);
	}

	/// <summary>Plays forward (from → to) or backward, enabling the tween.</summary>
	public void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		enabled = true;
	}
}
