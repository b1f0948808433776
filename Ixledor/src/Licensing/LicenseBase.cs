using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

/// <summary>
/// Licence state kept encrypted in the user's registry.
/// </summary>
internal abstract class LicenseBase
{
	public RegistryKey StorageKey;

	public static DateTime CurrentTime() { return DateTime.Now; }

	protected RegistryKey OpenStorageKey()
	{
		return Registry.CurrentUser.CreateSubKey(@"Software\Ixledor\Trial");
	}

	/// <summary>
	/// The stored date, or defaultValue when the value is missing.
	/// </summary>
	protected DateTime ReadValue(string name, DateTime defaultValue)
	{
		string stored = StorageKey.GetValue(name) as string;
		return stored == null ? defaultValue : DesCrypto.DecryptValue(stored);
	}

	/// <summary>
	/// The stored text, or defaultValue when the value is missing.
	/// </summary>
	protected string ReadValue(string name, string defaultValue)
	{
		string stored = StorageKey.GetValue(name) as string;
		return stored == null ? defaultValue : DesCrypto.DecryptString(stored);
	}
}

/// <summary>
/// DES encryption of stored licence values as Base64 text.
/// </summary>
internal static class DesCrypto
{
	private static readonly byte[] Key = { 0x49, 0x78, 0x6c, 0x65, 0x64, 0x6f, 0x72, 0x54 };
	private static readonly byte[] IV = { 0x72, 0x69, 0x61, 0x6c, 0x53, 0x74, 0x61, 0x74 };

	public static string EncryptValue(DateTime value) { return EncryptString(value.ToBinary().ToString()); }

	public static DateTime DecryptValue(string value) { return DateTime.FromBinary(long.Parse(DecryptString(value))); }

	public static string EncryptString(string value)
	{
		using (DES des = DES.Create()) {
			return Convert.ToBase64String(Transform(des.CreateEncryptor(Key, IV), Encoding.UTF8.GetBytes(value)));
		}
	}

	public static string DecryptString(string value)
	{
		using (DES des = DES.Create()) {
			return Encoding.UTF8.GetString(Transform(des.CreateDecryptor(Key, IV), Convert.FromBase64String(value)));
		}
	}

	private static byte[] Transform(ICryptoTransform transform, byte[] data)
	{
		using (transform)
		using (MemoryStream output = new MemoryStream()) {
			using (CryptoStream stream = new CryptoStream(output, transform, CryptoStreamMode.Write)) {
				stream.Write(data, 0, data.Length);
			}
			return output.ToArray();
		}
	}
}
