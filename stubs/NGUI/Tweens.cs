// Stand-in for the NGUI library: tweens (UITweener, TweenPosition, TweenAlpha, TweenScale) and SpringPanel.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public static UITweener current;
	public float delay, duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	bool mStarted;
	float mStartTime, mFactor, mDir = 1f;

	public float amountPerDelta { get { return duration > 0f ? mDir / duration : mDir * 1000f; } }
	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

	protected virtual void Start() { Update(); }

	protected void Update()
	{
		// Scaled game time; NGUI's tweens by default ignore the time scale.
		float delta = Time.deltaTime, time = Time.time;
		if (!mStarted) { delta = 0f; mStarted = true; mStartTime = time + delay; }
		if (time < mStartTime) return;
		mFactor += duration == 0f ? mDir : amountPerDelta * delta;
		if (duration != 0f && mFactor >= 0f && mFactor <= 1f) { Sample(mFactor, false); return; }
		// No loop or ping-pong style: past either end the tween stops, like NGUI's Once style.
		mFactor = Mathf.Clamp01(mFactor);
		Sample(mFactor, true);
		enabled = false;
		if (current == this) return;
		UITweener before = current;
		current = this;
		// Callbacks may set new ones; those run next time, with the old ones that were not one-shot.
		List<EventDelegate> done = onFinished;
		onFinished = new List<EventDelegate>();
		EventDelegate.Execute(done);
		foreach (EventDelegate ed in done) if (!ed.oneShot) EventDelegate.Add(onFinished, ed, false);
		current = before;
	}

	public void Sample(float factor, bool isFinished)
	{
		// No easing or animation curve: the clamped factor goes straight to OnUpdate, as with
		// NGUI's linear defaults.
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	public void Play(bool forward)
	{
		mDir = forward ? 1f : -1f;
		if (!enabled) { enabled = true; mStarted = false; }
		Update();
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDir < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	public Vector3 value { get { return transform.localPosition; } set { transform.localPosition = value; } }
	protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
	protected override void OnUpdate(float factor, bool isFinished) { value = from * (1f - factor) + to * factor; }
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	UIRect mRect;
	float mAlpha = 1f;

	// Fades the object's own widget or panel, else the first one below it.
	public float value
	{
		get { Cache(); return mRect != null ? mRect.alpha : mAlpha; }
		set { Cache(); if (mRect != null) mRect.alpha = value; else mAlpha = value; }
	}

	void Cache()
	{
		if (mRect != null) return;
		UIRect[] r = GetComponents<UIRect>();
		mRect = r.Length > 0 ? r[0] : GetComponentInChildren<UIRect>();
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }
}

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();
	public static SpringPanel current;
	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = NGUITools.AddMissingComponent<SpringPanel>(go);
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	protected virtual void Update()
	{
		UIPanel panel = NGUITools.AddMissingComponent<UIPanel>(gameObject);
		Vector3 before = transform.localPosition;
		Vector3 after = NGUIMath.SpringLerp(before, target, strength, RealTime.deltaTime);
		// Ends within a fixed squared distance of 0.01; NGUI's SpringPanel derives its threshold
		// from the starting distance.
		bool done = (after - target).sqrMagnitude < 0.01f;
		if (done) { after = target; enabled = false; }
		transform.localPosition = after;
		Vector2 co = panel.clipOffset;
		co.x -= after.x - before.x;
		co.y -= after.y - before.y;
		panel.clipOffset = co;
		if (!done || onFinished == null) return;
		current = this;
		onFinished();
		current = null;
	}
}
