// A small replacement for the NGUI toolkit: widgets, labels, sprites, progress bars, panels and
// scroll views, holding their values; nothing is drawn.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = new Color(1, 1, 1, 1);
	public int depth;
	public int width = 100, height = 100;

	public float alpha { get { return color.a; } set { color.a = value; } }
	public virtual Vector2 localSize { get { return new Vector2(width, height); } }
}

/// <summary>A label whose height grows with its wrapped text, about half a font size a character.</summary>
public class UILabel : UIWidget
{
	public string text = "";
	public int fontSize = 20;

	public override Vector2 localSize
	{
		get
		{
			int perLine = Math.Max(1, (int)(width / (fontSize * 0.5f)));
			int lines = 0;
			foreach (string line in (text ?? "").Split('\n'))
				lines += Math.Max(1, (line.Length + perLine - 1) / perLine);
			return new Vector2(width, lines * fontSize);
		}
	}
}

public class UIBasicSprite : UIWidget
{
	public float fillAmount = 1;
}

public class UISprite : UIBasicSprite
{
	public string spriteName;
}

public class UI2DSprite : UIBasicSprite
{
	public Sprite sprite2D;
}

public class UITexture : UIBasicSprite { }

public class UIProgressBar : MonoBehaviour
{
	float mValue = 1;
	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIPanel : MonoBehaviour
{
	Vector2 viewSize = new Vector2(640, 640);
	public Vector2 GetViewSize() { return viewSize; }
	public void SetRect(float x, float y, float width, float height) { viewSize = new Vector2(width, height); }
}

/// <summary>The scroll view's content is its children; with no drag momentum, spring and reset have nothing to undo.</summary>
public class UIScrollView : MonoBehaviour
{
	public UIPanel panel { get { return GetComponent<UIPanel>(); } }
	public void ResetPosition() { }
	public void DisableSpring() { }
}
