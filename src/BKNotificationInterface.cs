/// <summary>
/// A local notification back end.
/// </summary>
public interface BKNotificationInterface
{
	void init();
	void scheduleNotification(int id, string title, string text, int secondsFromNow);
}
