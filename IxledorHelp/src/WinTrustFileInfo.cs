using System;
using System.Runtime.InteropServices;

/// <summary>
/// Sequential layout, so the field order must match the native structure passed to WinVerifyTrust.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
internal sealed class WinTrustFileInfo
{
    /// <summary>
    /// Size of the marshalled struct, computed from this managed type.
    /// </summary>
    UInt32 StructSize = (UInt32)Marshal.SizeOf(typeof(WinTrustFileInfo));
    IntPtr pszFilePath;                     // required, file name to be verified
    IntPtr hFile = IntPtr.Zero;             // optional
    IntPtr pg = IntPtr.Zero;                // optional, WinVerifyTrust will compute if NULL

    public WinTrustFileInfo(String fileName)
    {
        // Unmanaged copy of the path, freed by the finalizer.
        pszFilePath = Marshal.StringToCoTaskMemAuto(fileName);
    }
    ~WinTrustFileInfo()
    {
        // Let the garbage collector call
        System.Runtime.InteropServices.Marshal.FreeCoTaskMem(this.pszFilePath);
    }
}
