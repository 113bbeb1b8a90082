/*
 * A parallax palm forest. The parent follows the camera at a fraction of its x. Pieces are spawned
 * ahead of the camera and destroyed once they scroll off the left edge. The update runs only while
 * the forest is active, through BKCamera's late-update event. Each spawn cycles through three
 * layouts, each made of a left piece, centre pieces with lianas, and a right piece.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class PalmForest : MonoBehaviour 
{
	/// <summary>
	/// Spacing step of 0.16 * 16 = 2.56 units.
	/// </summary>
	const float _halfWidth = 0.16f * 16;
	
	/// <summary>
	/// Measured in camera widths from the camera's left edge to the first spawn.
	/// </summary>
	public Vector2 initialFreq = new Vector2(8, 12); 	// frequency of the first palm
	public float scrollingFactor = 0.2f; 				// scrolling speed factor
	
	// the pieces of the forest
	public GameObject leftPiece;
	public List<GameObject> centerPiece = new List<GameObject>();
	public GameObject rightPiece;

	// the liana
	public GameObject liana;

	// the frequency at wich the objects spawn
	List<Vector2> _freq = new List<Vector2>();
	/// <summary>
	/// In each layout, x is the piece count used by spawnPalmForest and y is the number of camera
	/// widths until the next spawn.
	/// </summary>
	Vector2 _longForest = new Vector2(15, 8),
			_mediumForest = new Vector2(10, 10),
			_shortForest = new Vector2(5, 15); 

	List<GameObject> _activeSOs = new List<GameObject>(); // active scrolling objects (left piece, center pieces, lianas, right piece)
	int _currentFreq;
	bool _active;
	float _nextSpawnPos;

	void Awake()
	{
		_freq.Add(_longForest);
		_freq.Add(_mediumForest);
		_freq.Add(_shortForest);
	}

	//--------------------------------------------------
	// CUSTOM FUNCTIONS
	//--------------------------------------------------
	public void resetPalmForest()
	{
		// Iterating backwards lets items be removed during the loop without skipping any.
		for( int i = _activeSOs.Count-1; i >= 0; i-- )
		{
			GameObject so = _activeSOs[i];

			_activeSOs.Remove( so );
			Destroy( so );
		}
	}
	
	public void activatePalmForest( bool value )
	{
		// This guard prevents subscribing or unsubscribing twice.
		if( _active == value )
		{
			return;
		}
				
		_active = value;
		
		_nextSpawnPos = Singleton<BKCamera>.Instance.cameraLeft + Random.Range(initialFreq.x, initialFreq.y) * Singleton<BKCamera>.Instance.cameraWidth;

		if( _active )
		{
			BKCamera.onLateUpdate += updatePalmForest;
		}
		else
		{
			BKCamera.onLateUpdate -= updatePalmForest;
		}
	}
	
	void updatePalmForest()
	{
		var cameraX = Singleton<BKCamera>.Instance.cameraCenterX;
		// The parent moves at scrollingFactor times the camera x, so the trees scroll slower than
		// the foreground.
		var pos = new Vector3(cameraX * scrollingFactor, 0, 0);
		transform.position = pos;
		
		float cameraLeftX = Singleton<BKCamera>.Instance.cameraLeft; 
		for( int i = _activeSOs.Count-1; i >= 0; i-- )
		{
			GameObject go = _activeSOs[i];
			
			// get bound size
			var spriteRenderer = go.GetComponent<SpriteRenderer>();
			// Objects without a SpriteRenderer are treated as 5 units wide.
			float xSize = 5;
			if (spriteRenderer != null) 
			{
				xSize = spriteRenderer.bounds.size.x;
			}
			
			float finalX = go.transform.position.x + xSize;

			if( finalX < cameraLeftX )
			{
				_activeSOs.Remove( go );
				Destroy( go );
			}
		}

		if( _nextSpawnPos <= cameraLeftX && _active )
		{
			spawnPalmForest(cameraLeftX);
		}
	}
	
	void spawnPalmForest(float cameraLeftX)
	{
		// The index is incremented before use, so the first spawn uses the medium layout, followed
		// by short, long, medium and so on.
		var givenFreq = _freq[(_currentFreq += 1) % _freq.Count];
		_nextSpawnPos = cameraLeftX + givenFreq.y * Singleton<BKCamera>.Instance.cameraWidth;

		// first position
		float xPos = cameraLeftX + 2 * Singleton<BKCamera>.Instance.cameraWidth;
		createPalm(leftPiece, xPos);

		// center pieces
		xPos += _halfWidth;
		// The loop places x - 2 centre pieces (13, 8 or 3). Centres are 5.12 apart, starting 5.12
		// right of the left piece. For the short layout they sit at +5.12, +10.24 and +15.36, with
		// the right piece at +20.48. A liana goes on every even index.
		for (int i = 0; i < givenFreq.x - 2; i++)
		{
			xPos += _halfWidth;
			var prefab = centerPiece[Random.Range(0, centerPiece.Count)];
			createPalm(prefab, xPos);
			if (i % 2 == 0)
			{
				createPalm(liana, xPos);
			}
			xPos += _halfWidth;
		}

		// last position
		xPos += _halfWidth;
		createPalm(rightPiece, xPos);
	}

	void createPalm( GameObject prefab, float pos )
	{
		GameObject trees = Instantiate(prefab) as GameObject;
		// Because the object has no parent yet, localPosition is its world position. Assigning
		// transform.parent afterwards keeps that world position.
		trees.transform.localPosition = new Vector3(pos, trees.transform.position.y, 0);
		trees.transform.parent = this.transform;
		
		_activeSOs.Add( trees );
	}
}
