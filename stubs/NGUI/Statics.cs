// A small replacement for the NGUI toolkit: the UI camera's ray test, real time and the
// localization table.
using System.Collections.Generic;
using UnityEngine;

/// <summary>The UI root's scale: 320 UI units to a world unit, centred on the screen.</summary>
public static class UICamera
{
	public static Vector3 lastWorldPosition;

	/// <summary>True when an active button's collider is under the screen point.</summary>
	public static bool Raycast(Vector3 screenPos)
	{
		lastWorldPosition = new Vector3((screenPos.x - Screen.width / 2f) / 320f, (screenPos.y - Screen.height / 2f) / 320f, 0);
		foreach (GameObject go in Engine.allObjects())
		{
			BoxCollider2D c = go.GetComponent<BoxCollider2D>();
			if (go.GetComponent<UIButton>() == null || c == null || !c.isActiveAndEnabled) continue;
			Bounds bounds = c.bounds;
			if (lastWorldPosition.x >= bounds.min.x && lastWorldPosition.x <= bounds.max.x && lastWorldPosition.y >= bounds.min.y && lastWorldPosition.y <= bounds.max.y)
				return true;
		}
		return false;
	}
}

public static class RealTime
{
	public static float time { get { return Time.realtimeSinceStartup; } }
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

/// <summary>Reads "key = value" lines; Get gives the key itself where it has no value.</summary>
public static class Localization
{
	static readonly Dictionary<string, string> values = new Dictionary<string, string>();

	public static void Load(TextAsset asset)
	{
		values.Clear();
		foreach (string line in asset.text.Split('\n'))
		{
			int eq = line.IndexOf('=');
			if (eq > 0) values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
	}

	public static string Get(string key)
	{
		string v;
		return key != null && values.TryGetValue(key, out v) ? v : key;
	}
}
