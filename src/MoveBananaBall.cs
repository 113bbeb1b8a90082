/*
 * Spins a ball continuously and, when _moveBall is set, wobbles it around its start spot based on
 * its parent's horizontal position; moveBall switches all of this motion on or off.
 */
using UnityEngine;

public class MoveBananaBall : MonoBehaviour
{
	public bool _moveBall;
	private Vector2 _position;
	private Vector2 _startPosition;
	private Transform _cachedTransform;
	private Transform _cachedParentTransform;
	private float _currentRotation;
	private bool _moving;

	private void Start()
	{
		
		this._cachedTransform = this.transform;
		this._cachedParentTransform = this.transform.parent.transform;

		this._startPosition = this._cachedTransform.localPosition;
		this._position = this._startPosition;

		// Each ball starts at a random angle between 0 and 360 degrees.
		this._currentRotation = Random.Range(0f,360f);
		_cachedTransform.Rotate(new Vector3(0f,0f,this._currentRotation));
	}

	private void Update()
	{
		if (!_moving)
			return;
		
		if(_moveBall)
		{
			float parentPosition = this._cachedParentTransform.position.x;
			// The offset depends on the parent's x, not on time, so the ball wobbles only while
			// the parent moves; y cycles twice as fast as x, and each stays within 0.2 of the
			// start.
			this._position.x = this._startPosition.x + 0.2f * Mathf.Sin(parentPosition/8f);
			this._position.y = this._startPosition.y + 0.2f * Mathf.Sin(parentPosition/4f);
	
			this._cachedTransform.localPosition = this._position;
		}

		// The spin runs whenever _moving is set, even if _moveBall is false, turning clockwise at
		// 120 degrees per unit of Globals.customDt.
		this._cachedTransform.Rotate(new Vector3(0f,0f,-120*Globals.customDt));

	}

	public void moveBall(bool value)
	{
		this._moving = value;
	}
}
