/// <summary>
/// Layer a BackgroundManager tiles; MAINBG is the main layer, whose temple tiles are counted.
/// </summary>
public enum BackgroundType
{
	MAINBG
}
