/*
 * Splits a rule set in two by IsSystemRule. Together the two lists hold every rule exactly once,
 * each in its original order.
 */
using HybridMailApp.DAL.Models;
using System.Collections.Generic;
using System.Linq;

namespace HybridMailApp.DAL
{
    public static class RuleSetParser
    {
        public static List<Rule> GetSystemRules(RuleSet ruleSet)
        {
            return ruleSet.Rules.Where(rule => rule.IsSystemRule).ToList();
        }

        public static List<Rule> GetUIRules(RuleSet ruleSet)
        {
            return ruleSet.Rules.Where(rule => !rule.IsSystemRule).ToList();
        }
    }
}
