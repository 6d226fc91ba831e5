using System.Collections.Generic;
using System.Linq;

namespace SearchHelper.PrivacyModule
{
    /// <summary>
    /// Root of the privacy tree; its children are the programs. Each program's scan and clean
    /// report their start and end here, and an end refreshes what the programs show of their
    /// findings.
    /// </summary>
    public class PrivacyViewModel : PrivacyTreeViewModel
    {
        public PrivacyViewModel()
            : base(null)
        {
        }

        public void AddChildren(IEnumerable<PrivacyTreeViewModel> children)
        {
            Children = Children.Concat(children).ToList();
        }

        public void StartScan() { }

        public void EndScan()
        {
            RefreshChildren();
        }

        public void StartClean() { }

        public void EndClean()
        {
            RefreshChildren();
        }

        private void RefreshChildren()
        {
            foreach (PrivacyTreeViewModel child in Children.ToList())
                child.ScanEnded();
        }
    }
}
