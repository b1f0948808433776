using System;
using System.Windows.Forms;

/// <summary>Hides the main window after the set minutes without mouse or key input (0: never).</summary>
internal static class IdleMonitor
{
	private sealed class InputFilter : IMessageFilter
	{
		public bool PreFilterMessage(ref Message m)
		{
			// Keyboard messages 0x100 to 0x109 and mouse messages 0x200 to 0x20E count as input.
			if ((m.Msg >= 0x100 && m.Msg <= 0x109) || (m.Msg >= 0x200 && m.Msg <= 0x20E))
				lastInput = DateTime.Now;
			// false lets every message go on to its window.
			return false;
		}
	}

	private static int timeoutMinutes;
	private static DateTime lastInput = DateTime.Now;
	private static Timer timer;
	private static InputFilter filter;

	public static void SetIdleTimeout(int minutes) { timeoutMinutes = minutes; }

	public static void StartCheck()
	{
		// Stop first, so a second call does not add a second filter and timer.
		Stop();
		filter = new InputFilter();
		Application.AddMessageFilter(filter);
		// Checked every 10 seconds, so the window hides up to 10 s after the timeout.
		timer = new Timer { Interval = 10000 };
		timer.Tick += delegate
		{
			ConnectionManager window = ConnectionManager.Instance();
			if (timeoutMinutes > 0 && window != null && window.Visible && (DateTime.Now - lastInput).TotalMinutes >= timeoutMinutes)
				window.Hide();
		};
		timer.Start();
	}

	public static void Stop()
	{
		if (timer != null) { timer.Stop(); timer.Dispose(); timer = null; }
		if (filter != null) { Application.RemoveMessageFilter(filter); filter = null; }
	}
}
