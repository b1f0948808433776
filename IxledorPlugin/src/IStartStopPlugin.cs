/*
 * Adds start, status-check and stop hooks to the server plugin contract.
 */
namespace Ixledor.Plugin {
    public interface IStartStopPlugin : IServerPlugin {
        void Start();
        void StatusCheck();
        void Stop();
    }
}
