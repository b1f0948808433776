/// <summary>
/// Switches set for a run; IsDisabled keeps the settings file from being written.
/// </summary>
internal static class RuntimeFlags
{
    public static bool IsDisabled;
}
