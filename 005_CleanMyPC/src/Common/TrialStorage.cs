namespace CleanMyPC.Common
{
    using System;
    using DevMateKit.DMActivation.API;

    /// <summary>
    /// The activation framework's storage of trial counters, reached through a delegate it looks
    /// up by number: called with a counter's key and an amount to add (0 only reads), it returns
    /// the key and the counter's new value, -1 when it fails. Null when the framework has no such
    /// storage.
    /// </summary>
    internal static class TrialStorage
    {
        private const int StorageDelegateId = 7790994;

        public static Tuple<string, int> Add(string key, int value)
        {
            var storage = ActivationFramework.Current.FindDelegate(StorageDelegateId) as Func<string, int, Tuple<string, int>>;
            return storage?.Invoke(key, value);
        }
    }
}
