using System;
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
    }
}
