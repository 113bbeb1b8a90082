using UnityEngine;

/// <summary>
/// Turns the touch into the game's gestures, once a frame from GameLogic.Update. A finger that
/// moves far enough soon after it lands is a swipe; otherwise lifting it quickly is a tap, and
/// keeping it down is a tap that is held (press) until it is lifted (release).
/// </summary>
public class InputManager : Singleton<InputManager>
{
	public delegate void PositionEvent(Vector2 fingerPos);
	public delegate void SimpleEvent();
	public delegate bool SwipeEvent();

	public event PositionEvent onTapEvent;
	public event PositionEvent onPressEvent;
	public event SimpleEvent onReleaseEvent;
	public event SwipeEvent onSwipeEventDown;
	public event SwipeEvent onSwipeEventRight;

	/// <summary>
	/// Pixels a finger must travel to swipe, and seconds a finger may rest before it is a hold.
	/// </summary>
	const float SWIPE_DISTANCE = 50f;
	const float HOLD_TIME = 0.1f;

	Vector2 _startPos;
	float _downTime;
	bool _touching;
	bool _decided;
	bool _pressed;

	public void updateInput()
	{
		Vector2 pos = Input.mousePosition;

		if (Input.GetMouseButtonDown(0))
		{
			_startPos = pos;
			_downTime = 0;
			_touching = true;
			_decided = false;
			_pressed = false;
		}

		if (_touching && Input.GetMouseButton(0))
		{
			_downTime += Time.unscaledDeltaTime;
			Vector2 move = pos - _startPos;
			if (!_decided && move.magnitude >= SWIPE_DISTANCE)
			{
				_decided = true;
				if (-move.y > Mathf.Abs(move.x))
				{
					if (onSwipeEventDown != null)
						onSwipeEventDown();
				}
				else if (move.x > Mathf.Abs(move.y))
				{
					if (onSwipeEventRight != null)
						onSwipeEventRight();
				}
			}
			else if (!_decided && _downTime >= HOLD_TIME)
			{
				_decided = true;
				_pressed = true;
				tap(pos);
				if (onPressEvent != null)
					onPressEvent(pos);
			}
		}

		if (_touching && Input.GetMouseButtonUp(0))
		{
			_touching = false;
			if (!_decided)
				tap(pos);
			if (_pressed && onReleaseEvent != null)
				onReleaseEvent();
		}
	}

	void tap(Vector2 pos)
	{
		if (onTapEvent != null)
			onTapEvent(pos);
	}
}
