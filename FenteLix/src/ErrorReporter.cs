/*
 * Keeps the last error code and the last error text in one static Errors record. Every reporter
 * overwrites that record and the UI reads it back. Writes, reads and resets all lock the same
 * record. A code and a text are reported in separate calls, so a reader may catch one before the
 * other.
 */
using System;
using System.Net.Sockets;
using Microsoft.Win32;
using System.Net.NetworkInformation;
using System.Runtime.Serialization.Formatters.Binary;
using System.ServiceProcess;
using System.Management;
using NativeWifi;
using FenteLix;
using System.Xml.Serialization;
using System.Runtime.Remoting.Channels.Http;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using DriverLib;
using Ixledor;
using Ixledor.Library;
using log4net;
using WlanInterfaceState = NativeWifi.Wlan.WlanInterfaceState;
using BaseMapper = Ixledor.BaseMapper;
using HotspotSettings = FenteLix.HotspotSettings;

internal sealed class ErrorReporter
{
	private static Errors errors = new Errors();

    public ErrorReporter()
    {
	}

	private static readonly ILog Log = LogManager.GetLogger(typeof(ErrorReporter));

	/// <summary>
	/// Records the code of the error just met; the UI reads it with GetLastError.
	/// </summary>
	public static void ReportError(uint errorCode)
	{
		// X8 writes the code as eight zero-padded upper-case hex digits; for example, 255 is
		// logged as error 0x000000FF.
		Log.Error("error 0x" + errorCode.ToString("X8"));
		lock (errors) errors.errorCode = errorCode;
	}

	/// <summary>
	/// Records the text of the error just met.
	/// </summary>
	public static void ReportError(string errorText)
	{
		Log.Error(errorText);
		lock (errors) errors.errorText = errorText;
	}

	/// <summary>
	/// These two aliases only record the error through ReportError; the log is the only other
	/// output.
	/// </summary>
	public static void TrackAndPublishEvent(uint errorCode) { ReportError(errorCode); }
	public static void TrackAndPublishErrorMessage(string errorText) { ReportError(errorText); }

	public static Errors GetLastError()
	{
		// Hands back a copy, so callers never hold or change the shared record outside the lock.
		lock (errors) return new Errors { errorCode = errors.errorCode, errorText = errors.errorText };
	}

	public static void Clear()
	{
		lock (errors) { errors.errorCode = 0; errors.errorText = null; }
	}
}
