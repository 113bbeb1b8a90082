using UnityEngine;

/// <summary>
/// This static class contains constants and variables to be used across different classes. For example: custom deltaTime.
/// </summary>
public static class Globals{

	/// <summary> How many pixels are equal to 1 Unity Unit </summary>
	public static int PIXELS_PER_UNIT = 100;

	/// <summary>
	/// Deltatime multiplied by Time.timeScale. It allows coins, barriers and other entities that must be affected by the Time.timeScale
	/// to behave accordingly when doing update calls. For example: We can multiply the velocity of a barrier by Time.deltaTime.
	/// If the Time.timeScale changes, the movement will still be the same after adding up Time.deltaTime. But if the Time.timeScale changes after
	/// multiplying with this _customDt then the move will be consider (Time.deltaTime * Time.timeScale).
	/// </summary>
	public static float customDt = 0;
}
