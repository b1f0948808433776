/*
 * Interface states, ranging from error and hard or soft disabled through disconnected to enabled.
 */
using System.Runtime.Serialization;

namespace FenteLix
{
    [DataContract]
    public enum InterfaceState
    {
        [EnumMember]
        ERROR,
        [EnumMember]
        HARDDISABLED,
        [EnumMember]
        SOFTDISABLED,
        [EnumMember]
        DISCONNECTED,
        [EnumMember]
        ENABLED
    }
}
