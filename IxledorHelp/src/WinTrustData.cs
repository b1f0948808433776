using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Sequential layout; the fields and their order must match the native structure that
/// WinVerifyTrust reads.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
internal sealed class WinTrustData
{
    /// <summary>
    /// Marshalled size of this class, set for the native side.
    /// </summary>
    uint StructSize = (uint)Marshal.SizeOf(typeof(WinTrustData));
    IntPtr PolicyCallbackData = IntPtr.Zero;
    IntPtr SIPClientData = IntPtr.Zero;
    // required: UI choice
    TrustUiChoice UIChoice = TrustUiChoice.None;
    // required: certificate revocation check options
    RevocationChoice RevocationChecks;
    // required: which structure is being passed in?
    TrustUnionChoice UnionChoice = TrustUnionChoice.File;
    // individual file
    IntPtr pFile;
    // state engine action
    TrustStateAction StateAction;
    IntPtr StateData = IntPtr.Zero;
    // reference string, used for object
    // resource identification.
    string URLReference = null;
    // provider flags
    TrustProviderFlags ProvFlags = TrustProviderFlags.Safer;
    // UI context
    TrustUiContext UIContext;

    // Keeps each file info, whose finalizer frees the path that pFile's copy points to, alive as
    // long as its WinTrustData (static, so it is not part of the marshalled layout).
    static readonly ConditionalWeakTable<WinTrustData, WinTrustFileInfo> fileInfos = new ConditionalWeakTable<WinTrustData, WinTrustFileInfo>();

    /// <summary>
    /// The file info is copied into unmanaged memory, and pFile points at it.
    /// </summary>
    public WinTrustData(string fileName)
    {
        WinTrustFileInfo fileInfo = new WinTrustFileInfo(fileName);
        pFile = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(WinTrustFileInfo)));
        // false because the block is freshly allocated and holds no earlier structure to release.
        Marshal.StructureToPtr(fileInfo, pFile, false);
        fileInfos.Add(this, fileInfo);
    }
    /// <summary>
    /// Frees the block that holds the copied file info.
    /// </summary>
    ~WinTrustData()
    {
        // Let the garbage collector call
        System.Runtime.InteropServices.Marshal.FreeCoTaskMem(this.pFile);
    }
}
