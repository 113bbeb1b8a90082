// A small replacement for the NGUI toolkit: buttons and their click delegates. A click is the
// OnClick message the host sends to the object, as NGUI's UICamera does.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	protected UIWidget mWidget;
	protected bool mInitDone;
	protected State mState = State.Normal;

	void Awake() { if (!mInitDone) OnInit(); }

	protected virtual void OnInit()
	{
		mInitDone = true;
		if (mWidget == null) mWidget = GetComponent<UIWidget>();
	}

	public virtual bool isEnabled { get { return enabled; } }

	/// <summary>
	/// Only the state is recorded here; NGUI's UIButtonColor also tweens the target's colour, and
	/// its UIButton swaps sprites on state changes, so pressedSprite and disabledSprite are never
	/// shown by this stub.
	/// </summary>
	public virtual void SetState(State state, bool immediate)
	{
		if (!mInitDone) OnInit();
		mState = state;
	}

	protected virtual void OnEnable() { if (mInitDone) SetState(State.Normal, true); }
	protected virtual void OnHover(bool isOver) { if (isEnabled) SetState(isOver ? State.Hover : State.Normal, false); }
	protected virtual void OnPress(bool isPressed) { if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false); }
	protected virtual void OnDragOver() { if (isEnabled) SetState(State.Pressed, false); }
	protected virtual void OnDragOut() { if (isEnabled) SetState(State.Normal, false); }
	protected virtual void OnSelect(bool isSelected) { if (isEnabled) OnHover(isSelected); }
}

public class UIButton : UIButtonColor
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string pressedSprite, disabledSprite;
	public Sprite pressedSprite2D, disabledSprite2D;

	protected void SetSprite(string sp)
	{
		UISprite sprite = mWidget as UISprite;
		if (sp != null && mInitDone && sprite != null) sprite.spriteName = sp;
	}

	protected void SetSprite(Sprite sp)
	{
		UI2DSprite sprite = mWidget as UI2DSprite;
		if (sp != null && mInitDone && sprite != null) sprite.sprite2D = sp;
	}

	protected virtual void OnClick()
	{
		if (current == null && isEnabled)
		{
			current = this;
			EventDelegate.Execute(onClick);
			current = null;
		}
	}
}

/// <summary>A callback, or an inspector-style target and method name.</summary>
[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }
	EventDelegate() { }

	void execute()
	{
		if (mCallback != null) { mCallback(); return; }
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return;
		for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
		{
			// Only methods with no parameters are found, from the target's type up through its
			// base types; NGUI's EventDelegate can also pass parameters.
			MethodInfo m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (m != null) { m.Invoke(mTarget, null); return; }
		}
	}

	/// <summary>Runs each delegate in order over a snapshot, so callbacks may change the list.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray()) d.execute();
	}
}
