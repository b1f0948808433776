/*
 * Power management states, serialized as data-contract enum members.
 */
using System.Runtime.Serialization;

namespace FenteLix
{
    [DataContract]
    public enum PowerManagementState
    {
        [EnumMember]
        NONE,
        [EnumMember]
        RUNNING
    }
}
