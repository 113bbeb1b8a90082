/*
 * Computes the world-space rectangle an orthographic camera sees, centred on the camera's
 * position.
 */
using UnityEngine;

/// <summary>
/// Used to calculate the Camera bounds.
/// </summary>
public static class CameraExtensions {
	public static Bounds OrthographicBounds(this Camera camera) {
	    float screenAspect = (float)Screen.width / (float)Screen.height;
	    float cameraHeight = camera.orthographicSize * 2;
	    // Width is height times aspect; size 5 on a 16:9 screen gives 10 by about 17.8. Depth is
	    // zero.
	    Bounds bounds = new Bounds(camera.transform.position, new Vector3(cameraHeight * screenAspect, cameraHeight, 0));
	    return bounds;
	}
}
