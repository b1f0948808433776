using System;
using System.Runtime.InteropServices;

internal sealed partial class NativeSecurity
{
	/// <summary>
	/// Sets process-wide COM security; Windows accepts this only once per process, and only before
	/// COM marshals any interface.
	/// </summary>
	[DllImport("ole32.dll")]
	public static extern int CoInitializeSecurity(IntPtr pSecDesc, int cAuthSvc, IntPtr asAuthSvc, IntPtr pReserved1, RpcAuthnLevel level, RpcImpLevel impers, IntPtr pAuthList, EoAuthnCap dwCapabilities, IntPtr pReserved3);
}
