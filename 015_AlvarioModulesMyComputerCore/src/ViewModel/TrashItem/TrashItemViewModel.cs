using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Alvario.Infrastructure;

namespace Alvario.Modules.MyComputer.ViewModel.TrashItem
{
    /// <summary>
    /// A node of the result tree: a category, a data source, a scanned path or an entry found
    /// under it. Sizes are the sums of the children; checking a node checks its children, and a
    /// parent whose children differ shows the third state (null).
    /// </summary>
    public class TrashItemViewModel : ViewModelBase
    {
        private readonly List<TrashItemViewModel> children = new List<TrashItemViewModel>();
        private bool? isChecked = true;

        public TrashItemViewModel(TrashItemViewModel parent, object result, string name, string ignoreListKey)
        {
            Parent = parent;
            Result = result;
            Name = name;
            IgnoreListKey = ignoreListKey;
            parent?.children.Add(this);
        }

        /// <summary>
        /// Raised on the root when any check in the tree changes.
        /// </summary>
        public event EventHandler IsCheckedChanged;

        public TrashItemViewModel Parent { get; }
        /// <summary>
        /// The scan result this node shows.
        /// </summary>
        public object Result { get; }
        public string Name { get; }
        /// <summary>
        /// What the ignore list keeps for this node: a category key, a folder or an entry path.
        /// </summary>
        public string IgnoreListKey { get; }
        public ReadOnlyCollection<TrashItemViewModel> Children => new ReadOnlyCollection<TrashItemViewModel>(children);

        public virtual long Size => children.Sum(child => child.Size);
        public virtual long Count => children.Sum(child => child.Count);
        public virtual long SelectedSize => children.Sum(child => child.SelectedSize);
        public virtual long SelectedCount => children.Sum(child => child.SelectedCount);

        public bool? IsChecked
        {
            get => isChecked;
            set
            {
                SetIsChecked(value ?? false);
                Parent?.UpdateIsChecked();
                RaiseIsCheckedChanged();
            }
        }

        /// <summary>
        /// Takes the node out of the tree; the root can't be removed.
        /// </summary>
        public bool Remove()
        {
            if (Parent == null)
            {
                return false;
            }

            Parent.children.Remove(this);
            Parent.UpdateIsChecked();
            Parent.RaiseSizeChanged();
            RaiseIsCheckedChanged();
            return true;
        }

        public void OnLocalizationChanged()
        {
            RaisePropertyChanged(nameof(Name));
            children.ForEach(child => child.OnLocalizationChanged());
        }

        protected void RaiseSizeChanged()
        {
            RaisePropertyChanged(nameof(Size));
            RaisePropertyChanged(nameof(Count));
            RaisePropertyChanged(nameof(SelectedSize));
            RaisePropertyChanged(nameof(SelectedCount));
            Parent?.RaiseSizeChanged();
        }

        private void SetIsChecked(bool value)
        {
            isChecked = value;
            children.ForEach(child => child.SetIsChecked(value));
            RaisePropertyChanged(nameof(IsChecked));
            RaisePropertyChanged(nameof(SelectedSize));
            RaisePropertyChanged(nameof(SelectedCount));
        }

        private void UpdateIsChecked()
        {
            if (children.Count > 0)
            {
                isChecked = children.All(child => child.IsChecked == true) ? true
                    : children.All(child => child.IsChecked == false) ? false : (bool?)null;
            }
            RaisePropertyChanged(nameof(IsChecked));
            RaisePropertyChanged(nameof(SelectedSize));
            RaisePropertyChanged(nameof(SelectedCount));
            Parent?.UpdateIsChecked();
        }

        private void RaiseIsCheckedChanged()
        {
            var root = this;
            while (root.Parent != null)
            {
                root = root.Parent;
            }
            root.IsCheckedChanged?.Invoke(root, EventArgs.Empty);
        }
    }
}
