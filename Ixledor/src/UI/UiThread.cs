using System.Windows.Forms;

namespace Ixledor.ui
{
	/// <summary>Runs code on the thread of the program's windows (dialogs must not be shown from workers).</summary>
	internal static class UiThread
	{
		internal static void Run(MethodInvoker action)
		{
			Form owner = TrayAppForm.Controller;
			if (owner != null && owner.IsHandleCreated && owner.InvokeRequired)
				owner.Invoke(action);
			else
				action();
		}
	}
}
