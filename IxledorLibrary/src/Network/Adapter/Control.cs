using log4net;
using HostNetwork;

namespace Ixledor.Library.Network.Adapter
{
    /// <summary>
    /// Changes the addresses of network adapters through the host.
    /// </summary>
    public class Control
    {
        protected static readonly ILog log = LogManager.GetLogger(typeof(Control));

        /// <summary>
        /// Gives the adapter this one static address, replacing any others.
        /// </summary>
        public static bool setInterfaceIp(string guid, string ip, string mask)
        {
            log.Info("set static ip " + ip + " mask " + mask + " on adapter " + guid);
            return Host.SetAddress(guid, ip, mask);
        }

        /// <summary>
        /// A null ip returns the adapter to DHCP; otherwise it is set with a host mask.
        /// </summary>
        public static bool setInterfaceIp(string guid, string ip)
        {
            log.Info("set " + (ip == null ? "dhcp" : "static ip " + ip) + " on adapter " + guid);
            return Host.SetAddress(guid, ip, ip == null ? null : "255.255.255.255");
        }

        public static bool deleteInterfaceIp(string guid, string ip)
        {
            log.Info("delete ip " + ip + " from adapter " + guid);
            return Host.DeleteAddress(guid, ip);
        }
    }
}
