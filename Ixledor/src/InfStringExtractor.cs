using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;

internal sealed class InfStringExtractor
{
    #region Retrieve NetSrc

    [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern bool SetupFindFirstLine(IntPtr InfHandle, [MarshalAs(UnmanagedType.LPTStr)] string Section, [MarshalAs(UnmanagedType.LPTStr)] string Key, ref InfContext Context);

    [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern IntPtr SetupOpenInfFile([MarshalAs(UnmanagedType.LPTStr)] string FileName, [MarshalAs(UnmanagedType.LPTStr)] string InfClass, int InfStyle, out UInt32 ErrorLine);

    [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern bool SetupGetStringField(ref InfContext Context, int FieldIndex, StringBuilder ReturnBuffer, int bufferSize, out int RequiredSize);

    [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern void SetupCloseInfFile(IntPtr InfHandle);

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct InfContext
    {
        private IntPtr Inf;
        private IntPtr CurrentInf;
        private UInt32 Section;
        private UInt32 Line;
    }

    [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
    private static extern UInt32 GetWindowsDirectory(StringBuilder lpBuffer, UInt32 uSize);

    public void ExtractStrings(string _customerBrandDir)
    {
        StringBuilder path = new StringBuilder(256);
        if (GetWindowsDirectory(path, 256) == 0)
        {
            System.Console.WriteLine("Failed to get System32 dir (for MS recommendations).");
        }
        string oobeFolder = path.ToString() + "\\system32\\oobe";
        string[] fileArray = Directory.GetFiles(oobeFolder, "Netsrc.*");
        UInt32 errorLine = 0;
        // The output file is created or overwritten before any INF is read, so it exists even when
        // nothing matches.
        TextWriter txtWrt = new StreamWriter(_customerBrandDir + ResourceStrings.Get(-1639380909));
        string loadRashPath = string.Empty;
        foreach (string s in fileArray)
        {
            // Style 2 is INF_STYLE_WIN4; failure returns INVALID_HANDLE_VALUE, hence the -1 test.
            IntPtr hInf = SetupOpenInfFile(s, null, 2, out errorLine);
            int lastError = Marshal.GetLastWin32Error();
            if (hInf.ToInt64() != -1)
            {
                InfContext Context = new InfContext();
                if (SetupFindFirstLine(hInf, "Servers1", "CSet", ref Context))
                {
                    Console.WriteLine("got entry");
                    // A 512-character builder serves as the output buffer.
                    StringBuilder valueBuffer = new StringBuilder(512);
                    int reqSize = valueBuffer.Capacity;
                    SetupGetStringField(ref Context, 1, valueBuffer, valueBuffer.Capacity, out reqSize);
                    string valueStr = valueBuffer.ToString();
                    // reqSize counts the terminating null, so a 10-character value gives reqSize
                    // 11 and keeps 10 characters.
                    valueStr = valueStr.Substring(0, reqSize - 1); // skip the null character
                    // Only INFs whose CSet field names this library exactly, case-sensitively, are
                    // used.
                    if (valueStr == "%SystemRoot%\\system32\\rashlpcs.dll")
                    {
                        Console.WriteLine(s);
                        // loadRashPath lives across files; if Set1 is missing it keeps the value
                        // from an earlier file, or stays empty.
                        if (SetupFindFirstLine(hInf, "Servers1", "Set1", ref Context))
                        {
                            StringBuilder rashBuffer = new StringBuilder(512);
                            int reqSize2 = rashBuffer.Capacity;
                            SetupGetStringField(ref Context, 1, rashBuffer, rashBuffer.Capacity, out reqSize2);
                            loadRashPath = rashBuffer.ToString().Substring(0, reqSize2 - 1);
                        }
                        using (StreamReader rdr = new StreamReader(s))
                        {
                            try
                            {
                                string getLine;
                                while ((getLine = rdr.ReadLine()) != null)
                                {
                                    // This is a raw text scan: any line containing List1 counts,
                                    // and the value is what lies between its first and last double
                                    // quote, so List1 = "a-b" yields a-b.
                                    int newIndex = getLine.IndexOf("List1");
                                    if (newIndex >= 0)
                                    {
                                        // With no quote, Substring throws; the catch then ends
                                        // reading of this file only.
                                        int startIndex = getLine.IndexOf('"') + 1;
                                        int lastIndex = getLine.LastIndexOf('"');
                                        string SpecIP = getLine.Substring(startIndex, lastIndex - startIndex);
                                        Console.WriteLine(SpecIP);
                                        txtWrt.WriteLine(ResourceStrings.Get(-1639380804) + loadRashPath + ResourceStrings.Get(-1639380817) + SpecIP);
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                Console.WriteLine("ERROR: Unable to read Netsrc.inf file :");
                                Console.WriteLine(e.Message);
                            }
                        }
                    }
                }
            }
            else
            {
                Console.WriteLine("ERROR: SetupOpenInfFile fail to open INF file");
            }
            SetupCloseInfFile(hInf);
        }
        // Closing flushes any lines still buffered.
        txtWrt.Close();
    }
    #endregion
}
