// The values WinVerifyTrust takes and gives (wintrust.h).
internal enum TrustResult : uint { Success = 0 }
internal enum TrustUiChoice : uint { None = 2 }
internal enum RevocationChoice : uint { None = 0 }
internal enum TrustUnionChoice : uint { File = 1 }
internal enum TrustStateAction : uint { Ignore = 0 }
/// <summary>
/// These go to WinVerifyTrust as raw numbers, so each must match wintrust.h.
/// </summary>
internal enum TrustProviderFlags : uint { Safer = 0x100 }
internal enum TrustUiContext : uint { Execute = 0 }
