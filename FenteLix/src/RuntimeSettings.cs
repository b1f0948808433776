using ixledor;
using ixledor.library;
using System.ServiceProcess;

internal sealed class RuntimeSettings
{
    public RuntimeSettings ()
    {
    }

    private static int LongInterval = 60;

    private static int ShortInterval = 30;

    /// <summary>
    /// Looked up once, when the type is first used; later reads reuse that value.
    /// </summary>
    private static string TargetName = StringResources.Get(441144911);

    private sealed class NameBox
    {
        public string Text;

        public NameBox ()
        {
        }
    }

    /// <summary>
    /// Label starts null and IsActive false until assigned.
    /// </summary>
    private sealed class StatusRecord
    {
        public string Label;

        public bool IsActive;

        public StatusRecord ()
        {
        }
    }
}
