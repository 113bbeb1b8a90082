using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Button Toggle")]
public class UIButtonToggle : UIButton
{
	bool mToggle = false;
	
	
	/// <summary>
	/// Whether the button is currently toggled.
	/// </summary>
	
	public bool toggle
	{
		get
		{
			return mToggle;
		}
		set
		{
			mToggle = value;
			// Setting the value also updates the visuals immediately. The Pressed state shows the
			// sprite of the flipped value (see OnClick), so a set value shows through Normal.
			SetState(State.Normal, true);
		}
	}
	
	/// <summary>
	/// Keep track of the texture and sprite used on start.
	/// </summary>
	
	[System.NonSerialized] UISprite mSprite;
	[System.NonSerialized] UI2DSprite mSprite2D;
	[System.NonSerialized] string mNormalSprite;
	[System.NonSerialized] Sprite mNormalSprite2D;
	
	/// <summary>
	/// Cache the start sprite.
	/// </summary>
	
	protected override void OnInit ()
	{
		base.OnInit();
		mSprite = mWidget as UISprite;
		mSprite2D = mWidget as UI2DSprite;
		
		
		// The cached sprite is the one shown when the button is not toggled.
		if (mSprite != null) mNormalSprite = mSprite.spriteName;
		if (mSprite2D != null) mNormalSprite2D = mSprite2D.sprite2D;
	}
	
	/// <summary>
	/// Make sure the button is initialized before it is used.
	/// </summary>
	protected override void OnDragOver () { if (isEnabled && !mInitDone) OnInit(); }
	/// <summary>
	/// These overrides only initialize lazily and do not call the base, so hover and press do not
	/// change the sprite themselves.
	/// </summary>
	protected override void OnDragOut () { if (isEnabled && !mInitDone) OnInit(); }
	protected override void OnSelect (bool isSelected) { if (isSelected && !mInitDone) OnInit(); }
	protected override void OnHover (bool isOver) { if (isEnabled && !mInitDone) OnInit(); }
	/// <summary>
	/// Left empty so the base enable handling does not run.
	/// </summary>
	protected override void OnEnable () {}
	protected override void OnPress (bool isPressed) { if (isEnabled && !mInitDone) OnInit(); }
	
	public override void SetState (State state, bool immediate)
	{
		base.SetState(state, immediate);
		
		if (mSprite != null)
		{
			switch (state)
			{
			case State.Normal:
				SetSprite(!mToggle ? mNormalSprite : pressedSprite);
				break;
				
			case State.Hover:
				SetSprite(!mToggle ? mNormalSprite : pressedSprite);
				break;
				
			case State.Pressed:
				// The sprites are inverted while toggled, so a press on a toggled button shows the
				// normal sprite.
				SetSprite(!mToggle ? pressedSprite : mNormalSprite);
				break;
				
			case State.Disabled:
				SetSprite(disabledSprite);
				break;
			}
		}
		else if(mSprite2D != null)
		{
			switch (state)
			{
			case State.Normal:
				SetSprite(!mToggle ? mNormalSprite2D : pressedSprite2D);
				break;
				
			case State.Hover:
				SetSprite(!mToggle ? mNormalSprite2D : pressedSprite2D);
				break;
				
			case State.Pressed:
				SetSprite(!mToggle ? pressedSprite2D : mNormalSprite2D);
				break;
				
			case State.Disabled:
				SetSprite(disabledSprite2D);
				break;
			}
		}
	}
	
	/// <summary>
	/// When the button is clicked, notify the listeners and flip the toggle.
	/// </summary>
	
	
	protected override void OnClick ()
	{
		// The static current guard stops listeners from re-entering the click handler.
		if (current == null && isEnabled)
		{
			current = this;
			
			// Listeners run before the flip, so they see the previous toggle value.
			EventDelegate.Execute(onClick);
			
			current = null;			
				
			SetState(State.Pressed, mToggle);
			mToggle = !mToggle;
			
		}
	}
}
