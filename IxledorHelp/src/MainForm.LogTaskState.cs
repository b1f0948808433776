using System;
using System.Diagnostics;

public sealed partial class MainForm {
    private sealed partial class LogTaskState {
        /// <summary>
        /// Opens the support address held in message; a failure is logged.
        /// </summary>
        public void Run() {
            logger.Info("Opening support address " + message);
            try {
                Process.Start(message);
            } catch (Exception ex) {
                logger.Error("Could not open " + message, ex);
            }
        }
    }
}
