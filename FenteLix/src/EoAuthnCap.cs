using System;

/// <summary>
/// Flags combine by bitwise OR; the service passes DynamicCloaking alone.
/// </summary>
[Flags]
public enum EoAuthnCap
{
    None = 0x00, MutualAuth = 0x01, SecureRefs = 0x02, AccessControl = 0x04, AppID = 0x08, Dynamic = 0x10,
    StaticCloaking = 0x20, DynamicCloaking = 0x40, AnyAuthority = 0x80, MakeFullSIC = 0x100, Default = 0x800
}
