/*
 * Sharing lifecycle states, including the transitional starting, stopping and restarting states,
 * and paused.
 */
using System.Runtime.Serialization;

namespace FenteLix
{
    [DataContract]
    public enum SharingStatus
    {
        [EnumMember]
        Disabled,
        [EnumMember]
        Enabled,
        [EnumMember]
        Starting,
        [EnumMember]
        Stopping,
        [EnumMember]
        Restarting,
        [EnumMember]
        Paused
    }
}
