using System;
using System.IO;
using System.Linq;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Collections;
using Alvario.Infrastructure.Uninstall.Interfaces;
using Alvario.Infrastructure.Uninstall.Leftovers;

namespace Alvario.Modules.Uninstall.ProgramLeftovers
{
    /// <summary>
    /// A node of the leftovers tree: a leaf holds one leftover (Id), a group node sums its
    /// children. A node starts checked; checking a node checks its children, and a parent whose
    /// children differ shows null.
    /// </summary>
    public class LeftoverItemHierarchicalModel : ViewModelBase, ILeftoverItemHierarchicalModel
    {
        private bool? isChecked = true;
        private bool isExpanded;
        private bool isSelected;

        public LeftoverItemHierarchicalModel(string name, TrashType trashType, ILeftoverItemModel id = null)
        {
            Name = name;
            TrashType = trashType;
            Id = id;
        }

        public SortableObservableCollection<ILeftoverItemHierarchicalModel> Children { get; set; } = new SortableObservableCollection<ILeftoverItemHierarchicalModel>();

        public int Count { get; set; }

        public ILeftoverItemModel Id { get; set; }

        public bool? IsChecked
        {
            get => isChecked;
            set => SetIsChecked(value, true, true);
        }

        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                isExpanded = value;
                RaisePropertyChanged(nameof(IsExpanded));
            }
        }

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                isSelected = value;
                RaisePropertyChanged(nameof(IsSelected));
            }
        }

        public string Name { get; set; }

        public ILeftoverItemHierarchicalModel Parent { get; set; }

        public Action RaiseIsChecked { get; set; }

        public long Size { get; set; }

        public TrashType TrashType { get; set; }

        public string UninstallString { get; set; }

        public void AddChild(ILeftoverItemHierarchicalModel child)
        {
            child.Parent = this;
            Children.Add(child);
        }

        /// <summary>
        /// Counts the leaves and sums their sizes on disk (a registry key counts no size).
        /// </summary>
        public void Initialize()
        {
            if (Children.Count == 0)
            {
                Count = 1;
                Size = GetSize(Id?.Path);
            }
            else
            {
                foreach (var child in Children)
                {
                    child.Initialize();
                }

                Count = Children.Sum(child => child.Count);
                Size = Children.Sum(child => child.Size);
            }

            RaisePropertyChanged(nameof(Count));
            RaisePropertyChanged(nameof(Size));
        }

        /// <summary>
        /// Takes the node out of the tree, and its parent too once that has no children left;
        /// each node taken out is handed to onDeleteAction.
        /// </summary>
        public void RemoveLeftover(Action<ILeftoverItemHierarchicalModel> onDeleteAction)
        {
            Parent?.Children.Remove(this);
            onDeleteAction?.Invoke(this);
            if (Parent != null && Parent.Children.Count == 0)
            {
                Parent.RemoveLeftover(onDeleteAction);
            }
        }

        public void SetIsChecked(bool? value, bool updateChildren, bool updateParent)
        {
            if (value == isChecked)
            {
                return;
            }

            isChecked = value;
            if (updateChildren && value.HasValue)
            {
                foreach (var child in Children)
                {
                    child.SetIsChecked(value, true, false);
                }
            }

            if (updateParent)
            {
                Parent?.VerifyCheckState();
            }

            RaisePropertyChanged(nameof(IsChecked));
            RaiseIsChecked?.Invoke();
        }

        public void Sort(Func<ILeftoverItemHierarchicalModel, object> keySelecto, SortEnum enumr)
        {
            Children.Sort(keySelecto, enumr == SortEnum.OrderByDescending);
            foreach (var child in Children)
            {
                child.Sort(keySelecto, enumr);
            }
        }

        /// <summary>
        /// Sets this node from its children: their common state, or null when they differ.
        /// </summary>
        public void VerifyCheckState()
        {
            var states = Children.Select(child => child.IsChecked).Distinct().ToList();
            SetIsChecked(states.Count == 1 ? states[0] : null, false, true);
        }

        private static long GetSize(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    return new FileInfo(path).Length;
                }

                if (Directory.Exists(path))
                {
                    return new DirectoryInfo(path).EnumerateFiles("*", SearchOption.AllDirectories).Sum(file => file.Length);
                }
            }
            catch
            {
                // A folder that cannot be read counts no size.
            }

            return 0;
        }
    }
}
