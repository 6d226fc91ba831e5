namespace CleanMyPC.Common
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Keeps the validation rules a form breaks, each under its field's name with its message.
    /// </summary>
    public sealed class ValidationHandler
    {
        private readonly Dictionary<string, string> brokenRules = new Dictionary<string, string>();

        /// <summary>
        /// The message of the field's broken rule.
        /// </summary>
        public string this[string property] => this.brokenRules[property];

        public bool BrokenRuleExists(string property)
        {
            return this.brokenRules.ContainsKey(property);
        }

        /// <summary>
        /// Records the rule as broken with its message when isValid fails, else clears it.
        /// </summary>
        public void ValidateRule(string property, string message, Func<bool> isValid)
        {
            if (isValid())
            {
                this.brokenRules.Remove(property);
            }
            else
            {
                this.brokenRules[property] = message;
            }
        }

        public void Clear()
        {
            this.brokenRules.Clear();
        }
    }
}
