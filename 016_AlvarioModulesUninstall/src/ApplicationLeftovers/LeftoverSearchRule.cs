/*
 * Pairs each rule string with the installed program it belongs to, and groups these pairs into two
 * lists, patterns and specific folders, for a leftover search.
 */
using Alvario.Infrastructure.Uninstall.Interfaces;
using System.Collections.Generic;
using System.Diagnostics;

namespace Alvario.Modules.Uninstall.ApplicationLeftovers {
    /// <summary>
    /// The debugger shows only the rule text for each item.
    /// </summary>
    [DebuggerDisplay("{RuleItem}")]
    public class LeftoverSearchRuleItem {

        public LeftoverSearchRuleItem(string ruleItem, IInstalledProgramModel ruleHolder) {
            RuleItem = ruleItem;
            RuleHolder = ruleHolder;
        }

        public IInstalledProgramModel RuleHolder { get; set; }

        public string RuleItem { get; set; }

    }

    public class LeftoverSearchRule {

        /// <summary>
        /// Both lists are kept by reference without copying or null checks, so later changes made
        /// by the caller show through here.
        /// </summary>
        public LeftoverSearchRule(List<LeftoverSearchRuleItem> patterns, List<LeftoverSearchRuleItem> specificFolders) {
            Patterns = patterns;
            SpecificFolders = specificFolders;
        }

        public List<LeftoverSearchRuleItem> Patterns { get; set; }

        public List<LeftoverSearchRuleItem> SpecificFolders { get; set; }
    }
}
