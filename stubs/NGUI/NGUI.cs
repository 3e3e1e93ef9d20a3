// Stand-in for the NGUI widget library: the widgets and members that the game's scripts call. Nothing
// is drawn: labels and sprites keep their text and sprite name, and the tween really runs per frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
}

public class UISprite : MonoBehaviour
{
	public string spriteName;
}

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	protected State mState = State.Normal;

	public virtual void SetState(State state, bool instant)
	{
		mState = state;
	}
}

/// <summary>In the normal state the button's sprite shows normalSprite.</summary>
public class UIButton : UIButtonColor
{
	string mNormalSprite;

	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			SetState(mState, true);
		}
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		UISprite sprite = GetComponent<UISprite>();
		if (sprite != null && state == State.Normal) sprite.spriteName = mNormalSprite;
	}
}

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();
	public string value;
}

public class UICamera : MonoBehaviour
{
	/// <summary>The object under the pointer.</summary>
	public static GameObject hoveredObject;
}

/// <summary>Calls a method of a behaviour by name, handing it the argument when it takes one.</summary>
public class EventDelegate
{
	MonoBehaviour mTarget;
	string mMethodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public bool Same(EventDelegate other)
	{
		return other.mTarget == mTarget && other.mMethodName == mMethodName;
	}

	public void Execute(object arg)
	{
		MethodInfo m = Engine.Method(mTarget.GetType(), mMethodName);
		m.Invoke(mTarget, m.GetParameters().Length == 0 ? null : new[] { arg });
	}
}

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }

	public Method method = Method.Linear;
	public bool ignoreTimeScale = true;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float mFactor;

	/// <summary>Adds a delegate to call when the tween ends, once.</summary>
	public void AddOnFinished(EventDelegate del)
	{
		if (!onFinished.Any(d => d.Same(del))) onFinished.Add(del);
	}

	protected void Restart(float fDuration)
	{
		duration = fDuration;
		mFactor = 0;
		enabled = true;
	}

	protected abstract void OnUpdate(float factor);

	void Update()
	{
		float fDelta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		mFactor = duration > 0 ? Math.Min(1, mFactor + fDelta / duration) : 1;
		OnUpdate(Ease(mFactor));
		if (mFactor < 1) return;
		enabled = false;
		foreach (EventDelegate del in onFinished.ToList()) del.Execute(this);
	}

	float Ease(float t)
	{
		switch (method)
		{
			case Method.EaseIn: return 1 - (float)Math.Cos(t * Math.PI / 2);
			case Method.EaseOut: return (float)Math.Sin(t * Math.PI / 2);
			case Method.EaseInOut: return (1 - (float)Math.Cos(t * Math.PI)) / 2;
			case Method.BounceIn: return 1 - Bounce(1 - t);
			case Method.BounceOut: return Bounce(t);
			default: return t;
		}
	}

	static float Bounce(float t)
	{
		if (t < 1 / 2.75f) return 7.5625f * t * t;
		if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + .75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + .9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + .984375f;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from, to;

	public Vector3 value
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	/// <summary>Scales the object from its current scale to the given one over the duration.</summary>
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale ts = go.GetComponent<TweenScale>() ?? go.AddComponent<TweenScale>();
		ts.from = ts.value;
		ts.to = scale;
		ts.Restart(duration);
		return ts;
	}

	protected override void OnUpdate(float factor)
	{
		value = from + (to - from) * factor;
	}
}
