using System;
using System.Runtime.InteropServices;


// The SignatureVerifier class consists entirely of static methods and
// therefore is not meant to be instantiated or sub-classed.
internal sealed class SignatureVerifier
{

    // This class consists solely of static interop calls, but the
    // presence of a public or assembly constructor would be
    // misleading since this class cannot be instantiated in managed
    // code.

    private SignatureVerifier() { }

    [DllImport("wintrust.dll", EntryPoint = "WinVerifyTrust", CharSet = CharSet.Unicode, ExactSpelling = true)]
    private static extern TrustResult WinVerifyTrust([In()] IntPtr hwnd, [In(), MarshalAs(UnmanagedType.LPStruct)] Guid pgActionID, [In()] WinTrustData pWinTrustData);

    private static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);
    /// <summary>
    /// Returns true only when WinVerifyTrust reports Success. Any other result, such as an unsigned
    /// or untrusted file, gives false.
    /// </summary>
    public static bool IsSignatureValid(string fileName)
    {
        WinTrustData wtd = new WinTrustData(fileName);
        // The action GUID selects which trust policy WinVerifyTrust applies.
        Guid guidAction = new Guid("{00AAC56B-CD44-11D0-8CC2-00C04FC295EE}");
        TrustResult result = WinVerifyTrust(INVALID_HANDLE_VALUE, guidAction, wtd);
        // wtd (and the file info it keeps) must outlive the call: its finalizer frees pFile.
        GC.KeepAlive(wtd);
        return result == TrustResult.Success;
    }
}
