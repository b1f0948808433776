using System.IO;

/// <summary>One copy per user: a lock on a file in the temp folder, held while the program runs.</summary>
internal static class SingleInstanceLock
{
	private static FileStream held;

	public static bool Take(string user)
	{
		try
		{
			FileStream fs = new FileStream(Path.Combine(Path.GetTempPath(), "Ixledor-" + user + ".lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
			fs.Lock(0, 1);
			held = fs;
			return true;
		}
		catch (IOException)
		{
			return false;
		}
	}
}
