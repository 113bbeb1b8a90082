/// <summary>
/// Lets an item report whether it is locked and unlock it.
/// </summary>
public interface Unlockable {
	void unlock();

	bool isLocked();
}
