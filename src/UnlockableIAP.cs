/// <summary>
/// IAP whose lock state is a private in-memory flag that defaults to false and that unlock sets to
/// false.
/// </summary>
public abstract class UnlockableIAP : IAP, Unlockable
{
    private bool locked
    {
        get;
        set;
    }

    public void unlock()
    {
        locked = false;
    }

    public bool isLocked()
    {
        return locked;
    }
}
