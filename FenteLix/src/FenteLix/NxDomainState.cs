using System.Runtime.Serialization;

namespace FenteLix
{
    /// <summary>
    /// The state for NxDomain Handling.
    /// </summary>
    [DataContract]
    public enum NxDomainState
    {
        [EnumMember]
        OFF,
        [EnumMember]
        ON
    }
}
