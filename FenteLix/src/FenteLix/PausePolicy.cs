using System.Runtime.Serialization;

namespace FenteLix
{
    /// <summary>
    /// When hotspot connections are paused.
    /// </summary>
    [DataContract]
    public enum PausePolicy
    {
        [EnumMember]
        NEVER,                      // (never pause)
        [EnumMember]
        ONNOINTERNET                // (paused when wan is down)
    }
}
