using System;
using System.Security.Principal;
using System.Diagnostics;
using System.Collections.ObjectModel;
using gma.Windows.Firewall;
using log4net;
namespace Ixledor.Library
{
    /// <summary>
    /// This class provides an API for controlling applications accessing the network through Windows firewall.
    /// </summary>
    public class Firewall
    {
        
#region Member Variables
        
        /// <summary>
        /// Used for logging our Ixledor related messages, exceptions, and events.
        /// </summary>
        protected static readonly ILog log = LogManager.GetLogger(typeof(Firewall));
        
#endregion

#region Public Functions
        
        /// <summary>
        /// Adds the given rules to the Windows firewall or updates the matching existing rules.
        /// </summary>
        /// <param name="icsRules">The list of ICS rules to set</param>
        /// <returns>True if setting rules succeeded or false otherwise</returns>
        public static bool AddFirewallRules(ReadOnlyCollection<Rule> icsRules)
        {
            try
            {
                // A new Policy is created on each call, so changes apply to the live firewall
                // policy rather than to a cached copy.
                Policy policy = new Policy();
                Rules rules = policy.Rules;
                // A null rule set is only logged, and the method still reports success.
                if(rules == null)
                {
                    log.Debug("Rules is null");
                }
                else
                {
                    log.Debug("There are " + rules.Count + " existing rules");
                    log.Debug("There are " + icsRules.Count + " rules to add");
                    // A null icsRules throws on Count above and is caught, giving false.
                    foreach (Rule rule in icsRules)
                    {
                        bool exists = false;
                        // Make sure rule is not null
                        if(rule == null)
                        {
                            log.Debug("Given rule is null");
                        }
                        // Make sure name is not null
                        else if (rule.Name == null)
                        {
                            log.Debug("Given rule had no name");
                        }
                        else
                        {
                            log.Debug("Processing the " + rule.Name + " rule");
                            // Alter existing rules
                            foreach (Rule foundRule in rules)
                            {
                                // Existing rule found
                                if (foundRule.Name.ToLower().Equals(rule.Name.ToLower()) &&
                                    string.Equals(foundRule.Grouping?.ToLower(), rule.Grouping?.ToLower()))
                                {
                                    log.Debug("Rule exists");
                                    // Update the application name if it differs
                                    if ((foundRule.ApplicationName == null && rule.ApplicationName != null) ||
                                        (foundRule.ApplicationName != null && rule.ApplicationName == null) ||
                                        (foundRule.ApplicationName != null && 
                                        !foundRule.ApplicationName.Equals(rule.ApplicationName)))
                                    {
                                        log.Debug("Changing name for " + foundRule.Name + " from "
                                            + foundRule.ApplicationName + " to " + rule.ApplicationName);
                                        foundRule.ApplicationName = rule.ApplicationName;
                                    }
                                    if (foundRule.Direction != rule.Direction)
                                    {
                                        log.Debug("Setting " + foundRule.Name + " rule to " + rule.Direction);
                                        foundRule.Direction = rule.Direction;
                                    }
                                    if (foundRule.Protocol != rule.Protocol)
                                    {
                                        log.Debug("Setting " + foundRule.Name + " rule protocol from "
                                            + foundRule.Protocol.ToString() + " to " + rule.Protocol.ToString());
                                        foundRule.Protocol = rule.Protocol;
                                    }
                                    // LocalPorts is compared with != and may be a reference
                                    // comparison; if so, equal but distinct port strings are still
                                    // rewritten, which is harmless.
                                    if (foundRule.LocalPorts != rule.LocalPorts)
                                    {
                                        log.Debug("Setting " + foundRule.Name + " rule ports from " + foundRule.LocalPorts
                                             + " to " + rule.LocalPorts);
                                        foundRule.LocalPorts = rule.LocalPorts;
                                    }
                                    if (foundRule.Enabled != rule.Enabled)
                                    {
                                        log.Debug("Setting " + foundRule.Name + " rule enabled status to " + rule.Enabled.ToString());
                                        foundRule.Enabled = rule.Enabled;
                                    }
                                    exists = true;
                                    // Only the first matching rule is updated; any duplicates with
                                    // the same name and group stay as they were.
                                    break;
                                }
                            }
                            if (!exists)
                            {
                                log.Debug("Rule " + rule.Name + " did not already exist, adding it");
                                // The given rule object is added as is, so every field it carries
                                // becomes part of the new firewall rule.
                                rules.AddRule(rule);
                            }
                        }
                    }
                }
                // True means no exception occurred, not that every rule was applied; skipped null
                // or unnamed rules still return true.
                return true;
            }
            catch (Exception e)
            {
                log.Error("Failure while adding firewall rule", e);
                return false;
			}
		}

        /// <summary>
        /// Removes the given rules from the Windows firewall.
        /// </summary>
        /// <param name="customRules">The list of named rules to remove</param>
        /// <returns>True if removing rules succeeded or false otherwise</returns>
        public static bool RemoveFirewallRules(ReadOnlyCollection<Rule> customRules)
        {
            try
            {
                Policy policy = new Policy();
                Rules rules = policy.Rules;
                if(rules == null)
                {
                    log.Debug("Rules is null");
                }
                else
                {
                    log.Debug("There are " + rules.Count + " existing rules");
                    log.Debug("There are " + customRules.Count + " rules to remove");
                    foreach (Rule rule in customRules)
                    {
                        // Make sure rule is not null
                        if(rule == null)
                        {
                            log.Debug("Given rule is null");
                        }
                        // Make sure given name is not null
                        else if (rule.Name == null)
                        {
                            log.Debug("Given rule had no name");
                        }
                        else
                        {
                            log.Debug("Processing the " + rule.Name + " rule");
                            // Remove existing rules
                            foreach (Rule foundRule in rules)
                            {
                                // Existing rule found
                                if (foundRule.Name.ToLower().Equals(rule.Name.ToLower()) && 
                                    string.Equals(foundRule.Grouping?.ToLower(), rule.Grouping?.ToLower()))
                                {
                                    log.Debug("Rule exists");
                                    // The loop breaks right after removing, so the enumeration of
                                    // rules never continues over a collection that just changed.
                                    // Only one matching rule is removed per given rule.
                                    rules.RemoveRule(foundRule);
                                    break;
                                }
                            }
                        }
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                log.Error("Failure while removing firewall rule", e);
                return false;
            }
        }


        /// <summary>
        /// Allow a program to communicate through the Windows firewall.
        /// </summary>
        /// <param name="path">The path of the program to add.</param>
        /// <param name="name">The name of the firewall rule to add for this program.</param>
        public static bool AllowProgramThroughFirewall(String name, String path)
        {
            try
            {
                // Check if this version of Windows has Advanced Firewall
                if(OS.IsAtLeastWin7())
                {

                    // Output of a command call
                    string addInboundRuleOut;
                    // Allow inbound traffic for this program
                    try
                    {
                        // netsh gets name and path inside double quotes, so StripQuotes must run
                        // on both to keep a value within its argument.
                        int firewallExitCode = Commands.ExecuteCommand("netsh advfirewall firewall add rule name=\""
                            + StripQuotes(name) + "\" dir=in program=\"" + StripQuotes(path) + "\" action=allow", out addInboundRuleOut);
                        // A non-zero netsh exit code is only logged; the method still returns
                        // true.
                        if (firewallExitCode != 0)
                        {
                            log.Debug("Commands netsh exited with: " + firewallExitCode);
                        }
                    }
                    catch (Exception e)
                    {
                        log.Error("An exception occurred attempting to execute netsh.", e);
                    }

                    // Output of a command call
                    string addOutboundRuleOut;
                    // Allow outbound traffic for this program
                    try
                    {
                        // Inbound and outbound rules are separate netsh calls; a failure in one
                        // does not stop the other.
                        int firewallExitCode = Commands.ExecuteCommand("netsh advfirewall firewall add rule name=\""
                            + StripQuotes(name) + "\" dir=out program=\"" + StripQuotes(path) + "\" action=allow", out addOutboundRuleOut);
                        if (firewallExitCode != 0)
                        {
                            log.Debug("Commands netsh exited with: " + firewallExitCode);
                        }

                    }
                    catch (Exception e)
                    {
                        log.Error("An exception occurred attempting to execute netsh.", e);
                    }

                }
                // True only means no exception escaped, not that netsh succeeded.
                return true;
            }
            catch (Exception e)
            {
                log.Error("An exception occurred attempting to execute netsh.", e);
            }

            return false;
        }

        /// <summary>
        /// Remove a program from communication through the Windows firewall.
        /// </summary>
        /// <param name="name">The name of the firewall rule to remove.</param>
        public static bool RemoveProgramThroughFirewall(String name)
        {
            try
            {
                // Check if this version of Windows has Advanced Firewall
                if(OS.IsAtLeastWin7())
                {
                    // Remove program
                    try
                    {
                        // Output of a command call
                        string deleteRuleOut;
                        // netsh deletes every rule with this name, in both directions, so the pair
                        // added by AllowProgramThroughFirewall is removed together.
                        int firewallExitCode = Commands.ExecuteCommand("netsh advfirewall firewall delete rule name=\""
                            + StripQuotes(name) + "\"", out deleteRuleOut);
                        if (firewallExitCode != 0)
                        {
                            log.Debug("Commands netsh exited with: " + firewallExitCode);
                        }
                    }
                    catch (Exception e)
                    {
                        log.Error("An exception occurred attempting to execute netsh.", e);
                    }
                    
                }
                return true;
            }
            catch (Exception e)
            {
                log.Error("An exception occurred attempting to execute netsh.", e);
                return false;
            }
        }
#endregion

#region Private Functions

        /// <summary>
        /// Removes double quotes so a value cannot break out of its quoted netsh argument.
        /// </summary>
        private static string StripQuotes(string value)
        {
            // Null passes through, and the concatenation in the netsh command then yields an empty
            // quoted value.
            return value == null ? null : value.Replace("\"", string.Empty);
        }
#endregion
    }
}
