/// <summary>
/// Scene categories are plain ints (1 default, 10 toucan, 12 treetop, 21 canopies); the tutorial's
/// scenes have a category of their own, which SceneManager never asks for.
/// </summary>
public static class BKSceneCategory
{
	public const int TUTORIAL = 30;
}
