/*
 * Builds a straight rope between two points out of pooled segment objects, choosing for each step
 * the largest width that still fits the remaining length. Each segment is rotated along the rope
 * and parented to it. The segments are kept so resetRope can return them to the pool. getRopeHigh
 * reads the rope's height at any x. The parts list is created in onAwake, so configureRope must
 * come after it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CanopyRope : BKObject {
	
	public BKId[] ropeSegments; // the rope will be generated with this graphics, from biggest to smaller, depending of the ropeWidth
	public float[] ropeWidth;
	public Vector2 startPoint;
	public Vector2 endPoint;
	
	public float rotation {
		get { return _rotation; }
	}
	
	private Vector2 _direction;
	private float _length;
	private float _rotation;
	private List<BKObject> _ropeParts;
	
	protected override void onAwake() {
		_ropeParts = new List<BKObject>();	
	}
	
	public void configureRope(Vector2 start, Vector2 end) {
		startPoint = start;
		endPoint = end;
		_direction = endPoint - startPoint;
		_length = _direction.magnitude;
		_direction.Normalize();
		
		// The slope is turned into degrees. Example: direction (0.707, 0.707) gives 45°.
		_rotation = Mathf.Atan(_direction.y / _direction.x) * 180.0f / Mathf.PI;
		generateGraphic();
	}
	
	private void generateGraphic() {
		float currentDistance = 0;
		int ropeSegmentsCount = ropeSegments.Length;
		while (currentDistance < _length) {
			
			int nextSegment = 0;
			// Scans from index 0 for the first width not larger than what remains, falling back to
			// the last entry. Example: with widths [2, 1, 0.5], a remainder of 1.3 picks width 1,
			// and then 0.3 picks 0.5, ending 0.2 past the end point.
			while (nextSegment < ropeSegmentsCount - 1 && _length - currentDistance < ropeWidth[nextSegment]) {
				nextSegment ++;	
			}
			float objWidth = ropeWidth[nextSegment];
			float objHalf = objWidth * 0.5f;
			
			// Each segment's center sits half its width along the rope from the distance reached
			// so far.
			BKObject obj = PoolManager.Instance.spawnObject(ropeSegments[nextSegment], startPoint + _direction * (currentDistance + objHalf));
			obj.transform.parent = transform;
			obj.transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, _rotation));
			currentDistance += objWidth;
			
			_ropeParts.Add(obj);
		}
	}
	
	public float getRopeHigh(float posX) {
		// The slope is direction.y / direction.x, so a 45° rope rises 1 per unit.
		return startPoint.y + (posX - startPoint.x) * _direction.y / _direction.x;
	}
	
	public void resetRope() {
		// Each part gets onStore before going back to the pool. Clearing the list keeps the next
		// configureRope from returning old parts a second time.
		for (int i = 0; i < _ropeParts.Count; i++) {
			BKObject obj = _ropeParts[i];
			obj.onStore();
			PoolManager.Instance.store(obj.gameObject);
		}
		_ropeParts.Clear();
	}
}
