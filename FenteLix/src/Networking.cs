/// <summary>
/// Tells the registered listeners when the hotspot becomes idle (no clients) or busy.
/// </summary>
internal static class Networking
{
    public delegate void IdleDelegate(bool idle);

    private static event IdleDelegate idleChanged;

    public static void RegisterIdleDelegate(IdleDelegate listener)
    {
        idleChanged -= listener;
        idleChanged += listener;
    }

    public static void OnIdle(bool idle)
    {
        IdleDelegate handlers = idleChanged;
        if (handlers != null)
        {
            handlers(idle);
        }
    }
}
