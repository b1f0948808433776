using System.Runtime.Serialization;

namespace FenteLix
{
    /// <summary>
    /// Carries no data; the type itself marks an ethernet interface on the wire.
    /// </summary>
    [DataContract]
    public class EthernetInterfaceInformation : InterfaceInformation
    {
    }
}
