using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace Ixledor.Branding
{
    /// <summary>
    /// Reads the Authenticode signature of a file.
    /// </summary>
    public static class WinCrypt
    {
        /// <summary>
        /// The hashes of the certificates that signed the file; empty for an unsigned file.
        /// </summary>
        public static string[] GetSignatureOf(string path)
        {
            try
            {
                return new string[] { X509Certificate.CreateFromSignedFile(path).GetCertHashString() };
            }
            catch (Exception)
            {
                return new string[] { };
            }
        }

        /// <summary>
        /// The signing time (UTC) in the Authenticode signature of a PE file; Ticks 0 when the file
        /// holds none.
        /// </summary>
        public static DateTime GetSigningTime(string path)
        {
            try
            {
                byte[] file = File.ReadAllBytes(path);
                int pe = BitConverter.ToInt32(file, 0x3C);
                // The certificate table is data directory 4 of the optional header (PE32 or PE32+).
                int entry = pe + 24 + (BitConverter.ToUInt16(file, pe + 24) == 0x20B ? 112 : 96) + 4 * 8;
                int start = BitConverter.ToInt32(file, entry), end = start + BitConverter.ToInt32(file, entry + 4);
                // The signer's signingTime attribute (1.2.840.113549.1.9.5, a UTCTime) or an RFC 3161
                // timestamp (TSTInfo 1.2.840.113549.1.9.16.1.4, whose first GeneralizedTime is genTime).
                string[] markers = { "06092A864886F70D010905", "060B2A864886F70D0109100104" };
                string[] formats = { "yyMMddHHmmss'Z'", "yyyyMMddHHmmss'Z'", "yyyyMMddHHmmss.FFF'Z'" };
                string hex = BitConverter.ToString(file, start, end - start).Replace("-", "");
                foreach (string marker in markers)
                {
                    int at = hex.IndexOf(marker, StringComparison.Ordinal);
                    while (at >= 0 && at % 2 != 0) at = hex.IndexOf(marker, at + 1, StringComparison.Ordinal);
                    for (int i = start + at / 2; at >= 0 && i + 2 < end && i + 2 + file[i + 1] <= end; i++)
                    {
                        int length = file[i + 1];
                        DateTime time;
                        if (((file[i] == 0x17 && length == 13) || (file[i] == 0x18 && length >= 15 && length <= 19))
                            && DateTime.TryParseExact(System.Text.Encoding.ASCII.GetString(file, i + 2, length), formats,
                                CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out time))
                            return time;
                    }
                }
            }
            catch (Exception)
            {
            }
            return new DateTime(0);
        }
    }
}
