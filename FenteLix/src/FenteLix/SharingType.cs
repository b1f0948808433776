/*
 * Ways of sharing a connection. HOSTED is an alias with the same value as AP.
 */
using System.Runtime.Serialization;

namespace FenteLix
{
    [DataContract]
    public enum SharingType
    {
        [EnumMember]
        AP,
        HOSTED = AP,
        [EnumMember]
        ADHOC,
        [EnumMember]
        ETHER
    }
}
