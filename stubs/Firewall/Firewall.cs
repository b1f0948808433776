// Stand-in for the gma.Windows.Firewall COM wrapper: an in-memory firewall policy that keeps the rules it is given.
using System.Collections;
using System.Collections.Generic;

namespace gma.Windows.Firewall
{
    public enum RuleDirection { In = 1, Out = 2 }

    public enum Action { Block = 0, Allow = 1 }

    public class Rule
    {
        public string Name { get; set; }
        public string Grouping { get; set; }
        public string ApplicationName { get; set; }
        public string LocalPorts { get; set; }
        public string RemotePorts { get; set; }
        public RuleDirection Direction { get; set; }
        public int Protocol { get; set; }
        public bool Enabled { get; set; }
        public Action Action { get; set; }
        public bool EdgeTraversal { get; set; }
        public int Profiles { get; set; }
    }

    /// <summary>The rules of the policy; one store for the machine, as every Policy sees the same firewall.</summary>
    public class Rules : IEnumerable<Rule>
    {
        private static readonly List<Rule> store = new List<Rule>();

        public int Count { get { lock (store) return store.Count; } }

        public void AddRule(Rule rule) { lock (store) store.Add(rule); }

        public void RemoveRule(Rule rule) { lock (store) store.Remove(rule); }

        public IEnumerator<Rule> GetEnumerator() { lock (store) return new List<Rule>(store).GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class Policy
    {
        public Rules Rules { get; } = new Rules();
    }
}
