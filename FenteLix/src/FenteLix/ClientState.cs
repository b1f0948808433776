/*
 * Connection states a client can be in, serialized as data-contract enum members.
 */
using System.Runtime.Serialization;

namespace FenteLix
{

    [DataContract]
    public enum ClientState
    {
        [EnumMember]
        Connected,
        [EnumMember]
        Disconnected,
        [EnumMember]
        Removed
    }
}
