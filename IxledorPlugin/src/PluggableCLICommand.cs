using System;

namespace Ixledor.Plugin {
    // This class defines a command
    public class PluggableCLICommand {
        /// <summary>
        /// Identifies the command to CallCommand. Nothing in the loader assigns it, so the plugin
        /// picks it.
        /// </summary>
        public UInt32 id;

        // This is the string that gets displayed in help when the user types "help"
        public string items = "";

        // This is the description that gets displayed next to the command's 
        // "items" property in the help listing
        public string description = "";

        /// <summary>
        /// The loader never reads these three fields, so they mean nothing to it.
        /// </summary>
        public bool getCommand = true;
        public bool needsArg = false;
        public Int32 subStrLen = 0;
    }
}
