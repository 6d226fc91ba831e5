using System.Collections.Generic;
using System.Linq;
using Alvario.Infrastructure;

namespace SearchHelper.PrivacyModule
{
    /// <summary>
    /// Node of the privacy tree: the root, one node per program, one per kind of trace. A tick set
    /// on a node passes to its children; a parent is ticked, unticked or mixed (null) after its
    /// children. Only a node that has found something can be cleaned.
    /// </summary>
    public abstract class PrivacyTreeViewModel : ViewModelBase, IPrivacyTreeViewModel
    {
        private List<PrivacyTreeViewModel> children = new List<PrivacyTreeViewModel>();
        private bool? isChecked = true;
        private string name;

        protected PrivacyTreeViewModel(PrivacyTreeViewModel parent)
        {
            Parent = parent;
        }

        public PrivacyTreeViewModel Parent { get; }

        /// <summary>
        /// Setting the children takes this node's tick from them.
        /// </summary>
        public List<PrivacyTreeViewModel> Children
        {
            get { return children; }
            set
            {
                children = value;
                UpdateFromChildren();
            }
        }

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        public bool? IsChecked
        {
            get { return isChecked; }
            set { SetIsChecked(value, true); }
        }

        public bool IsEnabled => HasChildren();

        public virtual bool HasChildren()
        {
            return Children.Any(child => child.HasChildren());
        }

        /// <summary>
        /// Called after this node's own tick changed.
        /// </summary>
        public virtual void IsCheckedUpdated(bool? value) { }

        /// <summary>
        /// Called after the ticks of this node's children changed.
        /// </summary>
        public virtual void IsCheckedChildUpdated(bool? value) { }

        /// <summary>
        /// Called after a scan or clean of the program ended: what it found may have changed.
        /// </summary>
        public virtual void ScanEnded() { RaisePropertyChanged(nameof(IsEnabled)); }

        private void SetIsChecked(bool? value, bool updateParent)
        {
            if (isChecked == value)
                return;

            isChecked = value;
            RaisePropertyChanged(nameof(IsChecked));
            IsCheckedUpdated(value);

            if (value.HasValue && Children.Count > 0)
            {
                foreach (PrivacyTreeViewModel child in Children)
                    child.SetIsChecked(value, false);

                IsCheckedChildUpdated(value);
            }

            if (updateParent)
                Parent?.UpdateFromChildren();
        }

        private void UpdateFromChildren()
        {
            if (Children.Count == 0)
                return;

            bool? value = Children.All(child => child.IsChecked == true) ? true
                : Children.All(child => child.IsChecked == false) ? (bool?)false : null;

            if (isChecked != value)
            {
                isChecked = value;
                RaisePropertyChanged(nameof(IsChecked));
                IsCheckedUpdated(value);
                Parent?.UpdateFromChildren();
            }

            IsCheckedChildUpdated(value);
        }
    }
}
