/*
 * Interface information extended with the wireless channel, exposed as a data member.
 */
using System.Runtime.Serialization;
using Ixledor;
using Ixledor.Library;
using Ixledor.Plugin;

namespace FenteLix
{
    [DataContract]
    public class WirelessInterfaceInformation : InterfaceInformation
    {
        [DataMember]
        public int Channel;
    }
}
