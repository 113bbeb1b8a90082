/*
 * Puts the attached particle renderer on the Foreground layer, order −1, at start.
 */
using UnityEngine;

public class FallingLeaves : MonoBehaviour {

	void Start() {
		particleSystem.renderer.sortingLayerName = "Foreground";
		particleSystem.renderer.sortingOrder = -1;
	}
	
}
