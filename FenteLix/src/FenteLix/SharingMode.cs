/*
 * A data-contract pair of sharing type and encryption. The empty constructor leaves them at AP and
 * WPA2.
 */
using System.Runtime.Serialization;

namespace FenteLix
{
    [DataContract]
    public class SharingMode
    {
        [DataMember]
        public SharingType mode;
        [DataMember]
        public EncryptionMethod enc;

        public SharingMode(SharingType mode, EncryptionMethod enc)
        {
            this.mode = mode;
            this.enc = enc;
        }

        public SharingMode()
        {
        }
    }
}
