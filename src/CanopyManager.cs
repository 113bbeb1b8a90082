/*
 * Builds and tracks canopy poles and ropes taken from PoolManager, and tracks which rope the main
 * character is holding. checkRopeCollision latches _gorillaRope when a position lies in a band
 * under a rope. loseRope releases it and either opens a short avoid window or makes the character
 * fall. While enabled, updateCanopy runs on each game update: it counts down that window, extends
 * the starting canopy toward the camera's right edge, and stores ropes and poles left more than
 * one unit behind the camera. An area switch clears everything through reset.
 */
using UnityEngine;
using System.Collections.Generic;

public class CanopyManager : Singleton<CanopyManager> {
	
	/// <summary>
	/// A rope is hit when its height at the character's x lies between y+0.8 and y+1.2.
	/// </summary>
	public const float ROPE_COLLISION_DOWN = 0.8f;
	public const float ROPE_COLLISION_HIGH = 1.2f;
	public const float ROPE_COLLISION_CENTER = 1.0f;

	public const float CANOPY_ROPE_AVOID_TIME = 0.3f;
	
	public const float EXTRA_SPEED = 0.2f;
	/// <summary>
	/// Row count of _canopyTerciaryDifficulties; getCurrentDifficulty clamps the level to the last
	/// row.
	/// </summary>
	private const int CANOPY_TERCIARY_DIFFICULTY_LEVELS = 2;
	public const float CANOPY_MIN_FAST_FALL_DISTANCE = 0.8f;
	private const float DISTANCE_BETWEEN_POLES = 6f;
	
	public GameObject poleBase;
	public GameObject ropeBase;
	
	private List<BKObject> _poles;
	private List<CanopyRope> _ropes;
	private List<Balloon> _activeBalloons;
	
	private CanopyRope _gorillaRope;
	private CanopyRope _ropeBeforeJump;
	private CanopyRope _lastRope;
	
	private float _ropeAvoidTimer;
	private Vector2 _extraRopeStart;
	private bool _addExtraRope;
	private float _loseRopeHeight;
	private bool _checkloseRopeHeight;
	
	/// <summary>
	/// Each row is a sequence of difficulties ended by a -1 sentinel.
	/// </summary>
	private int[][] _canopyTerciaryDifficulties = new int[][] { new int[] { 0, 1, 2, 3, 4, -1 },
																 new int[] { 0, 1, 2, 3, 3, 4, -1 } };
	private int _canopyTerciaryLevel;
	private int _canopyTerciarySectionIndex;
	
	private float _speedMultiplier = 1;
	
	private float startRopeHeight;
	private float startPoleHeight;
	private float lastStartPolePosition;
	private bool lastIsStartingPole = false;
	private bool startingCanopy = false;
	
	#region singleton methods
	protected override void onAwake() {
		_poles = new List<BKObject>();
		_ropes = new List<CanopyRope>();
		_activeBalloons = new List<Balloon>();
		_extraRopeStart = new Vector2();
		GameLogic.onSwitchArea += onSwitchArea;
	}

	void OnEnable() { GameLogic.onGameUpdate += updateCanopy; }

	void OnDisable() { GameLogic.onGameUpdate -= updateCanopy; }
	#endregion
	
	/// <summary>
	/// Returns every pole, rope and balloon to the pool and clears all tracking state.
	/// </summary>
	public void reset() {
		// reset instance variables
		resetInstanceVariables();
		// deactivate all poles
		for(int i = 0; i < _poles.Count; i++) {
			_poles[i].onStore();
			PoolManager.Instance.store(_poles[i].gameObject);
		}
		_poles.Clear();
		// deactivate all ropes
		for(int i = 0; i < _ropes.Count; i++) {
			_ropes[i].resetRope();
			_ropes[i].onStore();
			PoolManager.Instance.store(_ropes[i].gameObject);
		}
		_ropes.Clear();
		for (int i = 0; i < _activeBalloons.Count; i++) {
			_activeBalloons[i].StoreIntoPool();
		}
		_activeBalloons.Clear();
	}
	
	/// <summary>
	/// Clears only the rope-tracking state; spawned poles and ropes stay in place.
	/// </summary>
	public void resetInstanceVariables() {
		_gorillaRope = null;
		_ropeBeforeJump = null;
		_ropeAvoidTimer = 0;
		_speedMultiplier = 1;
		_extraRopeStart = Vector2.zero;
		_addExtraRope = false;
		_canopyTerciaryLevel = 0;
		_canopyTerciarySectionIndex = 0;
		_lastRope = null;
		startingCanopy = false;
		lastIsStartingPole = false;
	}
	
	public void addPole(Vector2 position, bool isStartPole=false) {
		// The spacing check is skipped when the previous pole was a start pole, so consecutive
		// start poles are never rejected. Otherwise any pole within 1 unit horizontally cancels
		// the new one.
		if(!lastIsStartingPole) {
			// aqui va la parte en la que verificamos si ya existe un poste ahi.
			for(int i = 0; i < _poles.Count; i++) {
				float poleX = _poles[i].transform.position.x;			
				float dis = Mathf.Abs(position.x - poleX);
				if(dis < 1) { // 1 M menos no colocamos otro poste
					return;
				}
			}
		}
		BKObject _pole = PoolManager.Instance.spawnObject(BKId.CANOPY_POLE_VISUAL, position);
		_pole.transform.parent = transform;
		_poles.Add(_pole);
		lastIsStartingPole = isStartPole;
	}
	
	public void addRope(Vector2 start, Vector2 end, bool isStart=false) {
		// The swap guarantees start.x <= end.x, which the span checks in checkRopeCollision,
		// getClosestRope and forceRope rely on.
		if(end.x < start.x) { //flip positions.
			Vector2 flip = start;
			start = end;
			end = flip;
		}
		
		CanopyRope _rope = PoolManager.Instance.spawnObject(BKId.CANOPY_ROPE, start) as CanopyRope;
		_rope.transform.parent = transform;
		_rope.configureRope(start, end);
		_ropes.Add(_rope);
		// A start rope records its end. The next non-start rope then adds a bridging rope from
		// that end to its own start and ends startingCanopy. The bridging call is non-start with
		// _addExtraRope already false, so it recurses no further.
		if(isStart){
			_extraRopeStart = end;
			_addExtraRope = true;
		} else if (_addExtraRope) {
			_addExtraRope = false;
			addRope(_extraRopeStart, start);
			startingCanopy = false;
		}
	}
	
	public bool checkRopeCollision(Vector2 position) {
		for(int i = 0; i < _ropes.Count; i++) {
			CanopyRope _rope = _ropes[i];
			Vector2 _start = _rope.startPoint;
			Vector2 _end = _rope.endPoint;
			// Only ropes whose horizontal span contains position.x are considered.
			if(_start.x > position.x || _end.x < position.x) {
				continue;
			}
			float _ropeHigh = _rope.getRopeHigh(position.x);
            // Example: at y 5, a rope height of 6.0 falls within [5.8, 6.2] and counts as a hit.
            if (_ropeHigh >= position.y + ROPE_COLLISION_DOWN && _ropeHigh <= position.y + ROPE_COLLISION_HIGH) {
                // El punto que se tiene es valido, pero al momento de saltar el gorila hace contacto inmediatamente con la lliana
                if (_rope == _ropeBeforeJump)
                {
                    // Skipped only while the avoid timer keeps _ropeBeforeJump set.
                    continue;
                }
				// Also we cant use the same rope for two actions:
				if(_checkloseRopeHeight) {
		             // After a fast fall, a rope is accepted only if it lies at least 0.8 below
		             // the height where the last rope was lost. The flag clears on the first
		             // accepted rope.
		             if (_loseRopeHeight - _ropeHigh < ROPE_COLLISION_DOWN) {
						    continue;	
		            }
				}
				
				_checkloseRopeHeight = false;
				
                // Against a different previous rope, a change counts only if this start is at
                // least 1 unit horizontally or 0.1 vertically from that rope's end. This lets
                // joined segments read as one vine. With no previous rope, or the same one again,
                // it always counts.
                if(_lastRope != null && _lastRope != _rope) {
					// hacemos la comprobacion para saber si realmente es diferente la liana!
					float _distanceBetween = Mathf.Abs(_rope.startPoint.x - _lastRope.endPoint.x);
                    float _distanceBetweenY = Mathf.Abs(_rope.startPoint.y - _lastRope.endPoint.y);
                    if (_distanceBetween >= 1 || _distanceBetweenY >= 0.1f)
                    {
                        GameStats.addValue(Stats.CANOPY_ROPE_CHANGED, 1);
						Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.SnakeHitVine);
					}
				} else {
                    GameStats.addValue(Stats.CANOPY_ROPE_CHANGED, 1);
					Singleton<FastSoundsManager>.Instance.playFastSound(FastSoundsManager.FastSounds.SnakeHitVine);
				}
				
				// preserve the collision with this rope!			
				_gorillaRope = _rope;
				_lastRope = _rope;
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Returns the spanning rope with the smallest non-negative vertical gap below position, or
	/// null; gaps of 10000 or more are ignored.
	/// </summary>
	public CanopyRope getClosestRope(Vector2 position) {
		float closestDist = 10000;
		CanopyRope closestRope = null;
		for(int i = 0; i < _ropes.Count; i++) {
			CanopyRope _rope = _ropes[i];
			Vector2 _start = _rope.startPoint;
			Vector2 _end = _rope.endPoint;
			if(_start.x > position.x || _end.x < position.x) {
				continue;
			}
			float posX = position.x;
			float _ropeHigh = _rope.getRopeHigh(posX);
			float dist = position.y - _ropeHigh;
			if(dist >= 0 && dist < closestDist) {
				closestDist = dist;
				closestRope = _rope;
			}
		}
		return closestRope;
	}
	
	public float getRopeHigh(float posX) {
		// _gorillaRope must be set; isOnRope reports whether it is.
		return _gorillaRope.getRopeHigh(posX);
	}
	
	public bool isOnRope(float posX) {
		if(_gorillaRope == null) {
			return false;	
		} else if(posX > _gorillaRope.endPoint.x) {
			loseRope(false);
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Latches the first rope spanning posX with no height check, stat or sound; does nothing if
	/// none spans it.
	/// </summary>
	public void forceRope(float posX) {
		for(int i = 0; i < _ropes.Count; i++) {
			CanopyRope _rope = _ropes[i];
			Vector2 _start = _rope.startPoint;
			Vector2 _end = _rope.endPoint;
			if(_start.x > posX || _end.x < posX) {
				continue;
			}
			// preserve the collision with this rope!			
			_gorillaRope = _rope;
			_lastRope = _rope;

			return;
		}
	}

	/// <summary>
	/// force marks a jump: the rope is ignored for CANOPY_ROPE_AVOID_TIME. Otherwise the character
	/// falls. isFastFall records the height under the character so that a later grab needs a real
	/// drop.
	/// </summary>
	public void loseRope(bool force, bool isFastFall=false) {
		_checkloseRopeHeight = false;
		if(isFastFall) {
			if(_ropeAvoidTimer > 0) {
				// During the avoid window _gorillaRope is already cleared by the jump, so the rope
				// just left is the reference.
				_loseRopeHeight = _ropeBeforeJump.getRopeHigh(GameLogic.Instance.mainChar.getPosition().x);
				_checkloseRopeHeight = true;
			} else if(_gorillaRope != null) {
				_loseRopeHeight = _gorillaRope.getRopeHigh(GameLogic.Instance.mainChar.getPosition().x);
				_checkloseRopeHeight = true;	
			}
			

		}
        
		if (_gorillaRope == null)
		{
			return;
		}
		
		if (force) {
			_ropeBeforeJump = _gorillaRope;
			_ropeAvoidTimer = CANOPY_ROPE_AVOID_TIME;
		} else {
			GameLogic.Instance.mainChar.fallFromRope();
		}
		
		_gorillaRope = null;		
		
	}
	
	public void updateCanopy() {
		
		float _dt = Globals.customDt;
		
		// The timer may go negative; only its sign matters.
		_ropeAvoidTimer -= _dt;
		if(_ropeAvoidTimer <= 0) {
			_ropeBeforeJump = null;
		}
		
		if(startingCanopy && _addExtraRope) {
			// hacemos el aumento automatico de liana para evitar perderse!
			if(lastStartPolePosition < BKCamera.Instance.cameraRight) {
				addStartPole();
			}
		}
		// we check now if we need to remove the ropes offscreen
		float _nextLineToFill = BKCamera.Instance.cameraLeft;	
		// Objects are stored only once they are 1 unit past the camera's left edge.
		float _poleDiff = _nextLineToFill - 1;
		
		for(int i = _ropes.Count-1; i >= 0 ; i--) {
			CanopyRope _rope = _ropes[i];
			if(_rope.endPoint.x < _poleDiff)  {
				_rope.resetRope();
				_rope.onStore();
				PoolManager.Instance.store(_rope.gameObject);
				_ropes.RemoveAt(i);
			}
		}
		// and the same with the poles
		for(int i = _poles.Count-1; i >= 0; i--) {
			BKObject _pole = _poles[i];
			float posX = _pole.transform.position.x;	
			
			if(posX < _poleDiff) {
				_pole.onStore();
				PoolManager.Instance.store(_pole.gameObject);
				_poles.RemoveAt(i);
			}
		}
	}
	
	// use this method when we are showing the map
	public void removeOffScreenObjects() {
		// ROPES ACTION
		float _cameraMaximum = BKCamera.Instance.cameraRight;
		float _maxEndPointRemaining = 0;
		for(int i = _ropes.Count - 1; i >= 0; i--) {
			CanopyRope _rope = _ropes[i];
			// rope out of the screen by the right, just remove it
			if(_rope.startPoint.x > _cameraMaximum) {
				_rope.resetRope();
				_rope.onStore();
				PoolManager.Instance.store(_rope.gameObject);
				_ropes.RemoveAt(i);
			} else if(_maxEndPointRemaining < _rope.endPoint.x) {
				_maxEndPointRemaining = _rope.endPoint.x;
			}
		}
		// POLES ACTIONS
		_maxEndPointRemaining++;
		
		// Example: if the furthest remaining rope ends at 30, poles at x 31 or more are stored.
		for(int i = _poles.Count - 1; i >= 0; i--) {
			BKObject _pole = _poles[i];
			float _poleX =  _pole.transform.position.x;
			if(_poleX >= _maxEndPointRemaining) {
				_pole.onStore();
				PoolManager.Instance.store(_pole.gameObject);
				_poles.RemoveAt(i);
			}
		}

		for (int i = _activeBalloons.Count - 1; i >= 0; i--) {
			Balloon balloon = _activeBalloons[i];
			if (balloon.transform.position.x > _cameraMaximum) {
				balloon.StoreIntoPool();
			}
		}


		resetInstanceVariables();
	}
	
	public float getSpeedMultiplier() {
		if(_gorillaRope != null) {
			float _rotation = _gorillaRope.rotation;
			// The rotation is clamped to ±10 and negated: -10 gives 1.2, 0 gives 1 and +10 gives
			// 0.8. With no held rope, the last computed value is returned.
			_rotation = Mathf.Clamp(_rotation, -10.0f, 10.0f);
			_rotation *= -1;
			_speedMultiplier = 1 + EXTRA_SPEED*_rotation/10;
		}
		return _speedMultiplier;
	}
	
	public int getCurrentDifficulty() {
		// Level 0 yields 0,1,2,3,4. At -1 it moves to level 1, which yields 0,1,2,3,3,4. The clamp
		// keeps level 1 as the last row, so it repeats from then on.
		int _retval = _canopyTerciaryDifficulties[_canopyTerciaryLevel][_canopyTerciarySectionIndex];
		if(_retval == -1) {
			_canopyTerciaryLevel = Mathf.Min(_canopyTerciaryLevel+1,CANOPY_TERCIARY_DIFFICULTY_LEVELS-1);
			_canopyTerciarySectionIndex = 0;
			_retval = _canopyTerciaryDifficulties[_canopyTerciaryLevel][_canopyTerciarySectionIndex];
		}
		
		_canopyTerciarySectionIndex ++;
		return _retval;
	}
	
	private void onSwitchArea(eArea Area) {
		reset();
	}

	public void addActiveBalloon(Balloon balloon) {
		_activeBalloons.Add(balloon);
	}

	public void removeActiveBalloon(Balloon balloon) {
		_activeBalloons.Remove(balloon);
	}
	
	public void showStartCanopy(Vector2 snakePos) {
		// The start rope sits 0.38 below the given position, and the poles sit 2.43 below the
		// rope.
		startRopeHeight = snakePos.y - 0.38f;
		startPoleHeight = startRopeHeight - 2.43f;
		lastStartPolePosition = snakePos.x;
		addPole(new Vector2(lastStartPolePosition,startPoleHeight),true);
		addStartPole();
		startingCanopy = true;
	}
	
	public void endStartCanopy() {
		startingCanopy = false;
	}
	
	private void addStartPole() {
		// Each start pole is 6 units past the last. The rope between them is flagged as a start
		// rope, so the first generated rope gets bridged to it.
		float position = lastStartPolePosition+DISTANCE_BETWEEN_POLES;
		addPole(new Vector2(position,startPoleHeight),true);
		Vector2 ropeStart = new Vector2(lastStartPolePosition,startRopeHeight);
		Vector2 ropeEnd = new Vector2(position, startRopeHeight);
		addRope(ropeStart, ropeEnd, true);
		lastStartPolePosition = position;
	}
}
