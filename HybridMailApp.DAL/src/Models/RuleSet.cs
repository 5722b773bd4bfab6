using System.Collections.Generic;

namespace HybridMailApp.DAL.Models
{
    /// <summary>
    /// The organisation's rules, as the service's Rules address answers them.
    /// </summary>
    public class RuleSet
    {
        public List<Rule> Rules { get; set; } = new List<Rule>();
    }

    /// <summary>
    /// A system rule is only reported; a UI rule names a panel (ControlType) on a page (ScreenName).
    /// </summary>
    public class Rule
    {
        public string Name { get; set; }
        public string ScreenName { get; set; }
        public string ControlType { get; set; }
        public bool IsEnforced { get; set; }
        public bool IsSystemRule { get; set; }
    }
}
