// Stand-in for the device-notification wrapper: it keeps whether the game's alarms are registered
// instead of scheduling notifications on a device.
public static class BunnyPopAlarm
{
    /// <summary>Host part: whether the alarms are registered.</summary>
    public static bool registered { get; private set; }

    public static void RegisterAlarm()
    {
        registered = true;
    }

    public static void AllUnRegister()
    {
        registered = false;
    }

    internal static void Reset()
    {
        registered = false;
    }
}
