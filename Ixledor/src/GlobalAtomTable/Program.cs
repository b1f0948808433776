using System;
using System.Runtime.InteropServices;

namespace GlobalAtomTable
{
	internal static class Program
	{
		[DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
		private static extern ushort GlobalFindAtom(string name);

		/// <summary>True when the global atom exists; where there is no atom table (not Windows) none is set.</summary>
		public static bool IsAtomSet(string name)
		{
			try { return GlobalFindAtom(name) != 0; }
			catch (DllNotFoundException) { return false; }
			catch (EntryPointNotFoundException) { return false; }
		}
	}
}
