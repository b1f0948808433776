using System;

namespace Ixledor.ui
{
	/// <summary>
	/// Registered by the first copy of the program; a second copy calls Show to bring the first
	/// one's window up.
	/// </summary>
	public sealed class MyRemotableObject : MarshalByRefObject
	{
		public void Show(string[] args)
		{
			UiThread.Run(delegate { TrayAppForm.Controller.ShowMainWindow(); });
		}

		public override object InitializeLifetimeService()
		{
			return null;
		}
	}
}
