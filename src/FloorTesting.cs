/*
 * Builds a floor of random sprites along x that follows the camera. Start lays pieces from the
 * camera's left edge to past its right edge. Each Update adds at most one piece on the right and
 * destroys pieces left behind. m_lastDrawPosition marks the right edge of the last piece placed.
 */
using UnityEngine;
using System.Collections.Generic;

public class FloorTesting : MonoBehaviour {

	public Sprite[] m_floorParts;
	public float m_floorHigh;
	public Camera m_mainCamera;
	
	private List<GameObject> m_floorElements;
	private float m_lastDrawPosition;

	void Start () {
		m_floorElements = new List<GameObject>();
		float cameraPosition = m_mainCamera.transform.position.x;
		float halfWidth = m_mainCamera.OrthographicBounds().extents.x;
		m_lastDrawPosition = cameraPosition - halfWidth;
		// Fill from the camera's left edge to 4 units past its right edge, so the first frames
		// show no gap.
		while (m_lastDrawPosition < cameraPosition + halfWidth + 4) {
			createRandomGround();
		}
	}
	
	void Update () {
		float cameraPosition = m_mainCamera.transform.position.x;
		float halfWidth = m_mainCamera.OrthographicBounds().extents.x;
		if (m_lastDrawPosition < cameraPosition + halfWidth + 4) {
			createRandomGround();
		}
		for (int i = m_floorElements.Count - 1; i >= 0; i--) {
			GameObject uiObject = m_floorElements[i];
			if (uiObject.transform.position.x <= cameraPosition - halfWidth - 2) {
				m_floorElements.RemoveAt(i);
				Destroy(uiObject);
			}
		}
	}

	/// <summary>
	/// Centres the piece half a sprite width past m_lastDrawPosition and advances it a full width,
	/// e.g. extents 1.5 at 10 gives centre 11.5, new edge 13.
	/// </summary>
	void createRandomGround() {
		int index = Random.Range(0, m_floorParts.Length);
		GameObject newGround = new GameObject("TestGround");
		SpriteRenderer renderer = newGround.AddComponent<SpriteRenderer>();
		renderer.sprite = m_floorParts[index];
		float width = m_floorParts[index].bounds.extents.x;
		newGround.transform.position = new Vector2(m_lastDrawPosition + width, m_floorHigh);
		m_floorElements.Add(newGround);
		m_lastDrawPosition += width * 2;
	}

}
