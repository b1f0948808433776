using System.Collections.Generic;
using gma.Windows.Firewall;

internal sealed partial class FirewallRuleCollection
{
    /// <summary>
    /// The same rules as DefaultFirewallRuleCollection.
    /// </summary>
    private static IList<Rule> LoadRules()
    {
        return new DefaultFirewallRuleCollection();
    }
}
