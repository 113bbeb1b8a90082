/*
 * Shows or hides a blocking screen according to a static flag that any code sets through
 * showBlackScreen; Update applies the flag when it differs from the screen's state. On showing, it
 * pauses the game unless the game was already paused, and records that in wasPaused. Hiding then
 * resumes only a game this screen paused itself.
 */
using UnityEngine;

public class LockScreen : MonoBehaviour 
{
    public GameObject screen;
    private static bool shouldShow;

    public bool wasPaused;

    void Update()
    {
        if (screen.activeInHierarchy != shouldShow)
        {
            screen.SetActive(shouldShow);
            if (shouldShow)
            {
                wasPaused = Singleton<GameLogic>.Instance.isPaused();
                if (!wasPaused)
                {
                    Singleton<GameLogic>.Instance.Pause(true);
                }
            }
            else
            {
                if (!wasPaused)
                {
                    Singleton<GameLogic>.Instance.Pause(false);
                }
            }
        }
    }

    public static void showBlackScreen(bool value)
    {
        shouldShow = value;
    }
}
