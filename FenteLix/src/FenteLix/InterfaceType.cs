using System.Runtime.Serialization;

namespace FenteLix
{

    // These are the types of interfaces that Ixledor supports!
    [DataContract]
    public enum InterfaceType
    {
        [EnumMember]
        LAN,
        [EnumMember]
        WIFI,
        [EnumMember]
        WAN,
        [EnumMember]
        PPIP,
        [EnumMember]
        PLUGIN,
        [EnumMember]
        ETHERNET
    }
}
