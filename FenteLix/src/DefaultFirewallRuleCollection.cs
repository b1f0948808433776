/*
 * Builds a fixed, read-only set of Windows Firewall allow rules for the Ixledor executable,
 * svchost.exe and "System", covering TCP, UDP and ICMPv6 in both directions. The constructor hands
 * the result of the static LoadRules to the ReadOnlyCollection base, so the list is complete
 * before any caller can read it. LoadRules fills each Rule inside its own try block. On Vista or
 * later any failure abandons the whole set, while on older systems the failure is logged and only
 * that rule is left out. Three rules are added only on Vista or later, so older systems get at
 * most 10 rules and newer ones 13.
 */
using gma.Windows.Firewall;
using log4net;
using System;
using System.Collections;
using System.IO;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Ixledor.Library;
using FenteLix;
using Action = gma.Windows.Firewall.Action;

/// <summary>
/// Each instance gets its own newly built list, because LoadRules creates a new List on every call
/// and nothing is cached between instances.
/// </summary>
internal sealed class DefaultFirewallRuleCollection : ReadOnlyCollection<Rule>
{
    /// <summary>
    /// LoadRules returns null when any rule fails on Vista or later. ReadOnlyCollection rejects a null
    /// list with ArgumentNullException, so construction throws instead of yielding a partial set.
    /// </summary>
    public DefaultFirewallRuleCollection()
        : base(LoadRules())
    {
    }

    /// <summary>
    /// Written to only from the catch blocks, and only before Vista, because on later systems those
    /// blocks return null before reaching the log call.
    /// </summary>
    protected static readonly ILog Log = LogManager.GetLogger(typeof(DefaultFirewallRuleCollection));

    /// <summary>
    /// These are the IP protocol numbers written into Rule.Protocol: 6 is TCP, 17 is UDP and 58 is
    /// ICMPv6.
    /// </summary>
    const int TCP = 6;
    const int UDP = 17;
    const int ICMPv6 = 58;

    /// <summary>
    /// Builds the rules in a fixed order, inbound first and then outbound. Each rule's position in
    /// the returned list follows this order, minus any rules that were skipped after a failure
    /// before Vista.
    /// </summary>
    static IList<Rule> LoadRules()
    {
        // The capacity is only a starting size. With 13 rules on Vista or later, the list grows
        // past it.
        List<Rule> list = new List<Rule>(11);
        // Inbound Rules
        Rule rule;
        // Every rule, inbound and outbound, gets this same group string.
        string grouping = "Ixledor v8 IPv6 (inbound)";
        try
        {
            rule = new Rule();
            rule.Name = "Ixledor v8 IPv6 Server (UDP-inbound)";
            rule.Action = Action.Allow;
            // The path is built from the process's current working directory at the moment of
            // construction. The rule points at the executable only if the working directory is the
            // folder that holds it.
            rule.ApplicationName = Directory.GetCurrentDirectory() + @"\" + DualServer.DUALSERVER_EXE;
            rule.Direction = RuleDirection.In;
            rule.EdgeTraversal = false;
            rule.Enabled = true;
            rule.Grouping = grouping;
            // int.MaxValue sets every bit except the sign bit, so every profile flag is switched
            // on.
            rule.Profiles = int.MaxValue;
            rule.Protocol = UDP;
            // Inbound rules filter on LocalPorts, the port on this machine. The outbound rules
            // further down use RemotePorts instead.
            rule.LocalPorts = "53";
            list.Add(rule);
        }
        catch (Exception e)
        {
            // Firewall is off
            if (OS.IsAtLeastVista())
                return null;
            // Reached only before Vista. The failure is logged and execution falls through to the
            // next try block, so this one rule is missing from the list while the rest are still
            // built.
            Log.Error("Error attempting to add firewall exception for UDP port 53...", e);
        }
        try
        {
            rule = new Rule();
            rule.Name = "Ixledor v8 IPv6 Client (UDP-inbound)";
            rule.Action = Action.Allow;
            rule.ApplicationName = Directory.GetCurrentDirectory() + @"\" + DualServer.DUALSERVER_EXE;
            rule.Direction = RuleDirection.In;
            rule.EdgeTraversal = false;
            rule.Enabled = true;
            rule.Grouping = grouping;
            rule.Profiles = int.MaxValue;
            rule.Protocol = UDP;
            // The port is computed from DualServer.DUALSERVER_OFFSET and converted to a string.
            // For example, an offset of 1000 would give 67 + 1000 = "1067".
            rule.LocalPorts = (67 + DualServer.DUALSERVER_OFFSET).ToString();
            list.Add(rule);
        }
        catch (Exception e)
        {
            // Firewall is off
            if (OS.IsAtLeastVista())
                return null;
            Log.Error("Error attempting to add firewall exception for UDP port 53...", e);
        }
        try
        {
            rule = new Rule();
            rule.Name = "Ixledor v8 IPv6 Server (DNS-inbound)";
            rule.Action = Action.Allow;
            rule.ApplicationName = Directory.GetCurrentDirectory() + @"\" + DualServer.DUALSERVER_EXE;
            rule.Direction = RuleDirection.In;
            rule.EdgeTraversal = false;
            rule.Enabled = true;
            rule.Grouping = grouping;
            rule.Profiles = int.MaxValue;
            rule.Protocol = UDP;
            rule.LocalPorts = "67";
            list.Add(rule);
        }
        catch (Exception e)
        {
            // Firewall is off
            if (OS.IsAtLeastVista())
                return null;
            Log.Error("Error attempting to add firewall exception for UDP port 53...", e);
        }
        try
        {
            rule = new Rule();
            rule.Name = "Ixledor v8 IPv6 DNS Server (UDP-inbound)";
            rule.Action = Action.Allow;
            // SystemRoot is read at run time. If the variable is unset, GetEnvironmentVariable
            // returns null and the concatenation yields just "\System32\svchost.exe".
            rule.ApplicationName = Environment.GetEnvironmentVariable("SystemRoot") + @"\System32\svchost.exe";
            rule.Direction = RuleDirection.In;
            rule.EdgeTraversal = false;
            rule.Enabled = true;
            rule.Grouping = grouping;
            rule.Profiles = int.MaxValue;
            rule.Protocol = UDP;
            rule.LocalPorts = "53";
            list.Add(rule);
        }
        catch (Exception e)
        {
            // Firewall is off
            if (OS.IsAtLeastVista())
                return null;
            Log.Error("Error attempting to add firewall exception for UDP port 53...", e);
        }
        try
        {
            rule = new Rule();
            rule.Name = "Ixledor v8 IPv6 Server 2 (UDP-inbound)";
            rule.Action = Action.Allow;
            rule.ApplicationName = Directory.GetCurrentDirectory() + @"\" + DualServer.DUALSERVER_EXE;
            rule.Direction = RuleDirection.In;
            rule.EdgeTraversal = false;
            rule.Enabled = true;
            rule.Grouping = grouping;
            rule.Profiles = int.MaxValue;
            rule.Protocol = UDP;
            rule.LocalPorts = "67";
            list.Add(rule);
        }
        catch (Exception e)
        {
            // Firewall is off
            if (OS.IsAtLeastVista())
                return null;
            Log.Error("Error attempting to add firewall exception for UDP port 53...", e);
        }
        try
        {
            rule = new Rule();
            rule.Name = "Ixledor v8 IPv6 DHCP Server (UDP-inbound)";
            rule.Action = Action.Allow;
            rule.ApplicationName = Directory.GetCurrentDirectory() + @"\" + DualServer.DUALSERVER_EXE;
            rule.Direction = RuleDirection.In;
            rule.EdgeTraversal = false;
            rule.Enabled = true;
            rule.Grouping = grouping;
            rule.Profiles = int.MaxValue;
            rule.Protocol = UDP;
            rule.LocalPorts = (53 + DualServer.DUALSERVER_OFFSET).ToString();
            list.Add(rule);
        }
        catch (Exception e)
        {
            // Firewall is off
            if (OS.IsAtLeastVista())
                return null;
            Log.Error("Error attempting to add firewall exception for UDP port 53...", e);
        }
        try
        {
            // The version check sits inside the try block, so on older systems this block adds
            // nothing.
            if (OS.IsAtLeastVista())
            {
                rule = new Rule();
                // ApplicationName is left at whatever Rule defaults to. Unlike the outbound ICMPv6
                // rule, this rule is not tied to svchost.exe.
                rule.Name = "Ixledor v8 IPv6 (ICMP-inbound)";
                rule.Action = Action.Allow;
                rule.Direction = RuleDirection.In;
                rule.EdgeTraversal = false;
                rule.Enabled = true;
                rule.Grouping = grouping;
                rule.Profiles = int.MaxValue;
                rule.Protocol = ICMPv6;
                list.Add(rule);
            }
        }
        catch (Exception e)
        {
            // Firewall is off
            if (OS.IsAtLeastVista())
                return null;
            Log.Error("Error attempting to add firewall exception for UDP port 53...", e);
        }
        try
        {
            rule = new Rule();
            rule.Name = "Ixledor v8 DNS Server (TCP-inbound)";
            rule.Action = Action.Allow;
            rule.ApplicationName = Environment.GetEnvironmentVariable("SystemRoot") + @"\System32\svchost.exe";
            rule.Direction = RuleDirection.In;
            rule.EdgeTraversal = false;
            rule.Enabled = true;
            rule.Grouping = grouping;
            rule.Profiles = int.MaxValue;
            rule.Protocol = TCP;
            rule.LocalPorts = "53";
            list.Add(rule);
        }
        catch (Exception e)
        {
            // Firewall is off
            if (OS.IsAtLeastVista())
                return null;
            Log.Error("Error attempting to add firewall exception for UDP port 53...", e);
        }
        try
        {
            rule = new Rule();
            rule.Name = "Ixledor v8 (TCP-inbound)";
            rule.Action = Action.Allow;
            // "System" is passed as a literal name, not as a file path built from a directory.
            rule.ApplicationName = "System";
            rule.Direction = RuleDirection.In;
            rule.EdgeTraversal = false;
            rule.Enabled = true;
            rule.Grouping = grouping;
            rule.Profiles = int.MaxValue;
            rule.Protocol = TCP;
            rule.LocalPorts = "80";
            list.Add(rule);
        }
        catch (Exception e)
        {
            // Firewall is off
            if (OS.IsAtLeastVista())
                return null;
            Log.Error("Error attempting to add firewall exception for UDP port 53...", e);
        }
        try
        {
            // This rule is added only on Vista or later, like the inbound ICMPv6 rule.
            if (OS.IsAtLeastVista())
            {
                rule = new Rule();
                rule.Name = "Ixledor v8 IPv6 (ICMP-outbound)";
                rule.Action = Action.Allow;
                // No ports are set, so the rule covers outbound ICMPv6 from the application without a
                // port filter.
                rule.ApplicationName = Environment.GetEnvironmentVariable("SystemRoot") + @"\System32\svchost.exe";
                rule.Direction = RuleDirection.Out;
                rule.EdgeTraversal = false;
                rule.Enabled = true;
                rule.Grouping = grouping;
                rule.Profiles = int.MaxValue;
                rule.Protocol = ICMPv6;
                list.Add(rule);
            }
        }
        catch (Exception e)
        {
            // Firewall is off
            if (OS.IsAtLeastVista())
                return null;
            Log.Error("Error attempting to add firewall exception for UDP port 53...", e);
        }
        try
        {
            rule = new Rule();
            rule.Name = "Ixledor v8 DNS Server (TCP-outbound)";
            rule.Action = Action.Allow;
            rule.ApplicationName = Environment.GetEnvironmentVariable("SystemRoot") + @"\System32\svchost.exe";
            rule.Direction = RuleDirection.Out;
            rule.EdgeTraversal = false;
            rule.Enabled = true;
            rule.Grouping = grouping;
            rule.Profiles = int.MaxValue;
            rule.Protocol = TCP;
            // Outbound rules match on RemotePorts, so 53 here is the destination port, not a port
            // on this machine.
            rule.RemotePorts = "53";
            list.Add(rule);
        }
        catch (Exception e)
        {
            // Firewall is off
            if (OS.IsAtLeastVista())
                return null;
            Log.Error("Error attempting to add firewall exception for UDP port 53...", e);
        }
        try
        {
            // This rule is added only on Vista or later. Before Vista, svchost.exe gets only the
            // TCP outbound rule above.
            if (OS.IsAtLeastVista())
            {
                rule = new Rule();
                rule.Name = "Ixledor v8 DNS Server (UDP-outbound)";
                rule.Action = Action.Allow;
                rule.ApplicationName = Environment.GetEnvironmentVariable("SystemRoot") + @"\System32\svchost.exe";
                rule.Direction = RuleDirection.Out;
                rule.EdgeTraversal = false;
                rule.Enabled = true;
                rule.Grouping = grouping;
                rule.Profiles = int.MaxValue;
                // No port is given, so outbound UDP from svchost.exe is allowed to any remote
                // port.
                rule.Protocol = UDP;
                list.Add(rule);
            }
        }
        catch (Exception e)
        {
            // Firewall is off
            if (OS.IsAtLeastVista())
                return null;
            Log.Error("Error attempting to add firewall exception for UDP port 53...", e);
        }
        try
        {
            rule = new Rule();
            rule.Name = "Ixledor v8 (TCP-outbound)";
            rule.Action = Action.Allow;
            rule.ApplicationName = "System";
            rule.Direction = RuleDirection.Out;
            rule.EdgeTraversal = false;
            rule.Enabled = true;
            rule.Grouping = grouping;
            rule.Profiles = int.MaxValue;
            rule.Protocol = TCP;
            // This is the last rule. With no failures, the list ends here with 10 entries before
            // Vista or 13 on Vista or later.
            rule.RemotePorts = "80";
            list.Add(rule);
        }
        catch (Exception e)
        {
            // Firewall is off
            if (OS.IsAtLeastVista())
                return null;
            Log.Error("Error attempting to add firewall exception for UDP port 53...", e);
        }
        // The list itself is returned, and the base class wraps it without copying.
        return list;
    }
}
