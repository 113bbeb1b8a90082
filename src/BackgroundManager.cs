/*
 * Tiles a horizontal strip of pooled Background pieces across the camera view, recycling pieces
 * that scroll off the left and chaining new ones on the right. Awake builds the pool from the
 * existing children plus numberofInstances clones of each child. setActive hooks updateBG to the
 * camera's late update and resetBG to game reset. Each update moves the container to a parallax
 * offset of the camera center, returns off-screen tiles from showingList to bgList, then appends
 * successors of lastBG until the right edge is covered. On the main layer it keeps SceneManager's
 * count of visible temple tiles in step with what is shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundManager : MonoBehaviour {

	public BackgroundType type;
	public float scrollingSpeed;	
	public float verticalSpeed;
	public float verticalHeightToHide;	
	public eArea parentAreaType;
	/// <summary>
	/// Clones made per child in Awake; the loop compares an int counter against this float, so 4
	/// yields four clones of each child.
	/// </summary>
	public float numberofInstances = 4;
	private List<Background> bgList = new List<Background>();
	private List<Background> showingList = new List<Background>();
	private Background lastBG = null;
	private bool _active;
	private Transform _cachedTransform;
	private float posY;
    
	private void Awake() {
		_cachedTransform = transform;		
		// create the bg list adding the existing backgrounds	
		List<GameObject> _baseBG = new List<GameObject>();
        int _additionalBG = transform.childCount;
		for(int i = 0; i < _additionalBG; i++) {
			GameObject go = _cachedTransform.GetChild(i).gameObject;
			_baseBG.Add(go);
			bgList.Add(go.GetComponent<Background>());	
			go.SetActive(false);
		}
		// create the backgrounds by base
		for(int b = 0; b < _baseBG.Count; b++) {
			for(int i = 0; i < numberofInstances; i++) {
				// The loop walks _baseBG, not the live children, so clones parented here are never
				// cloned again. Example: 3 children and 4 instances give a pool of 15 tiles.
				GameObject go = Instantiate(_baseBG[b]) as GameObject;
				bgList.Add(go.GetComponent<Background>());
				go.transform.parent = _cachedTransform;
			}
		}
		posY = 0;
	}
	
	
	/// <summary>
	/// Returns every shown tile to the pool and clears lastBG, so the next update starts a fresh
	/// chain from an initial index.
	/// </summary>
	public void resetBG(bool fullreset=true) {
		foreach(Transform child in _cachedTransform) {
			child.gameObject.SetActive(false);
		}
		
		// move all the background to inactive list
		for(int i = showingList.Count-1; i >= 0 ; i--) {
			showingList[i].gameObject.SetActive(false);
			bgList.Add(showingList[i]);
			showingList.RemoveAt(i);
		}
		lastBG = null;
		// reset active temples; only the main layer counts them
		if (type == BackgroundType.MAINBG) {
			SceneManager.Instance.activeTemples = 0;
		}
	}
	
	private void updateBG() {
        if (verticalSpeed != 0) {
			// posY grows by verticalSpeed each frame. Once it reaches verticalHeightToHide, the
			// layer unhooks itself and empties. It stays hidden until setActive(true) sets posY
			// back to 0.
			posY += verticalSpeed*Globals.customDt;
			if (posY >= verticalHeightToHide) {
				setActive(false);
				resetBG();
				return;
			}
		}
		// the background also scroll vertically
		float _cameraCenterX = BKCamera.Instance.cameraCenterX;
		// Parallax offset: with scrollingSpeed 0.5 and camera center 20, the container sits at x
		// 10, so its tiles move at half the camera's speed.
		Vector3 _newPos = new Vector3(_cameraCenterX*scrollingSpeed, posY, 0);
		_cachedTransform.position = _newPos;
        // _lastPosition starts at the camera's left edge and is raised to the furthest right edge
        // among tiles that stay visible.
        float _nextLineToFill = BKCamera.Instance.cameraLeft;
		float _lastPosition = _nextLineToFill;

		for(int i = showingList.Count-1; i >= 0 ; i--) {
			Background _bg = showingList[i];
			float _posX =  _bg.cachedTransform.position.x;
			float _width = _bg.halfwidth;
			// The tile's center plus its halfwidth gives its right edge; a tile is recycled only
			// once that edge is left of the camera.
			float _maxX = _posX + _width;
			bool _out =  _maxX < _nextLineToFill;
			if(_out) {
				showingList[i].gameObject.SetActive(false);
				bgList.Add(showingList[i]);
				showingList.RemoveAt(i);
                if (type == BackgroundType.MAINBG && _bg.specialType == Background.SpecialType.Temple) {
					SceneManager.Instance.activeTemples--;
				}
			} else if (_maxX > _lastPosition) {
				_lastPosition = _maxX;
			}
		}
		
		// place them on the right place
		float _endScreenX = BKCamera.Instance.cameraRight;
		
		// Each new tile's center goes half its width past _lastPosition, and _lastPosition then
		// moves another half width, so tiles abut. Example: at 10 with halfwidth 3, the center is
		// 13 and the next tile starts at 16.
		while(_lastPosition < _endScreenX) {
			Background _newBG = null;
			if(lastBG == null) {
				int _initialIndex = 0;
							
				if(parentAreaType == eArea.AREA_MAIN && type == BackgroundType.MAINBG) {			
					// Only the main layer in the main area randomizes its first tile, between
					// index 0 and index 2.
					_initialIndex = Random.Range(0.0f, 1.0f) > 0.5f ?  2 : 0;
				}
				
				_newBG = findInactiveBG(_initialIndex);
			} else {
				// A random successor first, then any successor with a free pooled tile.
				int _nextIndex = lastBG.getNextSuccesor();
				_newBG = findInactiveBG(_nextIndex);
				for(int s = 0; _newBG == null && s < lastBG.successors.Length; s++) {
					_newBG = findInactiveBG(lastBG.successors[s]);
				}
			}
			// With no free tile the rest of the screen stays unfilled until one is recycled.
			if(_newBG == null) {
				break;
			}
			// add it to position active list!
			showingList.Add(_newBG);
			bgList.Remove(_newBG);
			_newBG.gameObject.SetActive(true);
			
            // position it
			float _halfWidth = _newBG.halfwidth;
            _lastPosition += _halfWidth;
            Vector3 _localPosition = _newBG.cachedTransform.localPosition;
            // The tile is a child of the container, so the container's x set above is subtracted
            // to turn the world target into a local x.
            _localPosition.x = _lastPosition - _newPos.x;
			_newBG.cachedTransform.localPosition = _localPosition;
            _lastPosition += _halfWidth;
			
			if(type == BackgroundType.MAINBG && _newBG.specialType == Background.SpecialType.Temple) {
				SceneManager.Instance.activeTemples++;
			}	
			
			lastBG = _newBG;
		}
		
	}
	
	/// <summary>
	/// Linear search of the inactive pool by Background.index; returns the first match, or null
	/// with a warning when none is free.
	/// </summary>
	private Background findInactiveBG(int index) {
		// find the first match in inactive list
		for(int i = 0; i < bgList.Count; i++) {
			Background _bg = bgList[i];
			if(_bg.index == index) {
				return _bg;
			}
		}
        Debug.LogWarning("not enough to cover the screen, index " + index + "name: " + type.ToString());
		return null;
	}

	/// <summary>
	/// The guard keeps repeated calls with the same value from subscribing the handlers twice.
	/// </summary>
	public void setActive(bool value) {
		if(_active != value) {
			_active = value;	
			if(_active) {
				posY = 0;
				BKCamera.onLateUpdate += updateBG;
				GameLogic.onGameReset += resetBG;
			} else {
				BKCamera.onLateUpdate -= updateBG;
				GameLogic.onGameReset -= resetBG;
			}
		}
	}
	

}
