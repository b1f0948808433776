namespace Ixledor.Plugin {
    /// <summary>
    /// The host that loads CLI plugins.
    /// </summary>
    public interface ICLIPluginHost : IPluginHost {
    }

    /// <summary>
    /// The host that loads client (user interface) plugins.
    /// </summary>
    public interface IClientPluginHost : IPluginHost {
    }
}
