using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using gma.Windows.Firewall;
using Xunit;

namespace Ixledor.Tests.Library
{
    public class FirewallTests
    {
        /// <summary>
        /// An inbound allow rule for UDP (protocol 17). Only the name, group and ports differ
        /// between cases.
        /// </summary>
        static Rule NewRule(string name, string group, string ports)
        {
            return new Rule { Name = name, Grouping = group, LocalPorts = ports, Direction = RuleDirection.In, Protocol = 17, Enabled = true, Action = Action.Allow };
        }

        static List<Rule> Named(string name)
        {
            // Matched without regard to case, so a rule whose name changed only in case is still
            // counted.
            return new Policy().Rules.Where(r => r.Name.ToLower() == name.ToLower()).ToList();
        }

        [Fact]
        public void RulesAreAddedUpdatedInPlaceAndRemovedByNameAndGroup()
        {
            // These cases change the live firewall policy of the machine. The last removal leaves
            // no "Test DNS" rule behind.
            Assert.True(Ixledor.Library.Firewall.AddFirewallRules(new ReadOnlyCollection<Rule>(new[] { NewRule("Test DNS", "Inbound", "53") })));
            // The same name and group in another case update the existing rule instead of adding one.
            Assert.True(Ixledor.Library.Firewall.AddFirewallRules(new ReadOnlyCollection<Rule>(new[] { NewRule("TEST dns", "INBOUND", "5353") })));
            Assert.Single(Named("Test DNS"));
            Assert.Equal("5353", Named("Test DNS")[0].LocalPorts);
            // Another group is another rule.
            Ixledor.Library.Firewall.AddFirewallRules(new ReadOnlyCollection<Rule>(new[] { NewRule("Test DNS", "Outbound", "53") }));
            Assert.Equal(2, Named("Test DNS").Count);

            // Removal matches only on name and group, again ignoring case, so the ports can stay
            // null.
            Assert.True(Ixledor.Library.Firewall.RemoveFirewallRules(new ReadOnlyCollection<Rule>(new[] { NewRule("test dns", "inbound", null) })));
            Assert.Equal("Outbound", Named("Test DNS").Single().Grouping);
            Ixledor.Library.Firewall.RemoveFirewallRules(new ReadOnlyCollection<Rule>(new[] { NewRule("Test DNS", "Outbound", null) }));
            Assert.Empty(Named("Test DNS"));
        }
    }
}
