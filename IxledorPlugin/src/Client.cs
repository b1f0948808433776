/*
 * Declares the contracts for client-side plugins: each receives a client host, and UI plugins also
 * expose a Windows Forms control.
 */
using System;
using System.Windows.Forms;

namespace Ixledor.Plugin {
    public enum UIElementType {
        MAIN_TAB
    }

    public  interface IClientPlugin : IPlugin {
        IClientPluginHost Host { get; set; }

    }

    public interface UIPlugin : IClientPlugin {
        UIElementType Type { get; set; }
        Control Control { get; set; }
    }
}
