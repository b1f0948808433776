using System;
using System.Diagnostics;

public sealed partial class MainForm {
    private sealed partial class SupportAddressTask {
        /// <summary>
        /// Opens the support address; a failure is logged.
        /// </summary>
        public void Run() {
            logger.Info("Opening support address " + address);
            try {
                Process.Start(address);
            } catch (Exception ex) {
                logger.Error("Could not open " + address, ex);
            }
        }
    }
}
