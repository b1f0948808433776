/*
 * Models a firewall entry as an action plus a list of rules. Port and protocol rules subclass an
 * empty base class, so one list can hold both kinds.
 */
using System;
using System.Collections.Generic;

namespace Ixledor.Plugin {
    public class FirewallRule {
    }

    public class FirewallPortRule : FirewallRule {
        public UInt32 port;

        public FirewallPortRule(UInt32 port) {
            this.port = port;
        }
    }

    public class FirewallProtocolRule : FirewallRule {
        public UInt32 protocol;

        public FirewallProtocolRule(PROTOCOL protocol) {
            // Stores the enum's underlying number rather than the enum. For example, PROTOCOL.TCP
            // becomes 6 and UDP becomes 17.
            this.protocol = (uint)protocol;
        }
    }

    public enum PROTOCOL : uint {
      UDP = 17,
      TCP = 6,
      ICMP = 1
    }

    public enum FIREWALL_ACTION {
        ACCEPT,
        DROP
    }

    public class FirewallEntry {
        public List<FirewallRule> rules; // < match all
        public FIREWALL_ACTION action; // connections matching the rule will be accepted or dropped
        public string GUID; // unique identified for the entry

        public FirewallEntry(FIREWALL_ACTION action) {
            // A new GUID is made on every construction, so two entries with identical rules and
            // action still differ.
            this.GUID = Guid.NewGuid().ToString();
            this.action = action;
            rules = new List<FirewallRule>();
        }
        
    }
}
