namespace SearchHelper.PrivacyFinder.PrivacyPath
{
    /// <summary>
    /// Base for one removable privacy location.
    /// </summary>
    public abstract class BaseInfoPath : IInfoPath
    {
        /// <summary>
        /// Template path or method
        /// </summary>
        public virtual string Pattern { get; set; }

        /// <summary>
        /// For priority one
        /// </summary>
        public bool NeedsToBeDeleted { get; set; } = true;

        protected BaseInfoPath() { }

        /// <summary>
        /// Remove list file and dir
        /// </summary>
        public abstract void Remove();
    }
}
