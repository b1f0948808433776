using System;
using Microsoft.Win32;

namespace Ixledor.Library
{
    /// <summary>
    /// Shorthands for reading and writing single registry values.
    /// </summary>
    public static class Registry
    {
        public static RegistryKey ClassesRoot { get { return Microsoft.Win32.Registry.ClassesRoot; } }
        public static RegistryKey CurrentUser { get { return Microsoft.Win32.Registry.CurrentUser; } }
        public static RegistryKey LocalMachine { get { return Microsoft.Win32.Registry.LocalMachine; } }

        /// <summary>
        /// Reads a value as a string; null when the key or the value is missing.
        /// </summary>
        public static string ReadString(RegistryKey root, string subKey, string value)
        {
            using (RegistryKey key = root.OpenSubKey(subKey, false))
            {
                object data = key == null ? null : key.GetValue(value);
                return data == null ? null : data.ToString();
            }
        }

        /// <summary>
        /// Writes a string value, creating the key when it is missing.
        /// </summary>
        public static void WriteString(RegistryKey root, string subKey, string value, string data)
        {
            using (RegistryKey key = root.CreateSubKey(subKey))
            {
                key.SetValue(value, data, RegistryValueKind.String);
            }
        }

        /// <summary>
        /// Reads a DWORD value; 0 when the key or the value is missing.
        /// </summary>
        public static int ReadDword(RegistryKey root, string subKey, string value)
        {
            using (RegistryKey key = root.OpenSubKey(subKey, false))
            {
                object data = key == null ? null : key.GetValue(value);
                return data == null ? 0 : Convert.ToInt32(data);
            }
        }

        /// <summary>
        /// Deletes the subkey name (with its subkeys) below subKey, if it is there.
        /// </summary>
        public static void DeleteKey(RegistryKey root, string subKey, string name)
        {
            using (RegistryKey key = root.OpenSubKey(subKey, true))
            {
                if (key != null)
                {
                    key.DeleteSubKeyTree(name, false);
                }
            }
        }
    }
}
