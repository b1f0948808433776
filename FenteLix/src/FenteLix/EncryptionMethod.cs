/*
 * Wireless encryption choices, including none, serialized as data-contract enum members.
 */
using System.Runtime.Serialization;

namespace FenteLix
{
    [DataContract]
    public enum EncryptionMethod
    {
        [EnumMember]
        WPA2,
        [EnumMember]
        WEP,
        [EnumMember]
        NONE
    }
}
