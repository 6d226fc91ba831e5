using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using Alvario.Infrastructure.ManualRemoval;

namespace Common
{
    /// <summary>
    /// One node of a result tree (found files, registry errors, browser extensions): its name,
    /// count and size, its children, and the delete flag that checks it for cleaning.
    /// <para>A node with children takes its count, size and checked size as the sums of theirs; a
    /// leaf's checked size is its size when it is checked, else 0. Setting Delete to true or false
    /// passes it down to every child that follows its parent (EnableParent), and a parent is
    /// checked when all its children are, unchecked when none is, and indeterminate (null)
    /// otherwise. VisualChild lists the children that are shown, in Child's order.</para>
    /// </summary>
    public class ResultInfo : DependencyObject, IManualRemovalParent
    {
        /// <summary>
        /// Program icons by lower-case program name, as the scanner loads them.
        /// </summary>
        public static Dictionary<string, string> FoundIconFileDictionary = new Dictionary<string, string>();

        public static readonly DependencyProperty NameProperty = Register<string>("Name");
        public static readonly DependencyProperty LocalizedNameProperty = Register<string>("LocalizedName");
        public static readonly DependencyProperty DescriptionProperty = Register<string>("Description");
        public static readonly DependencyProperty PathToFolderProperty = Register<string>("PathToFolder");
        public static readonly DependencyProperty IconFileProperty = Register<string>("IconFile");
        public static readonly DependencyProperty IconProperty = Register<Icon>("Icon");
        public static readonly DependencyProperty IconImageProperty = Register<object>("IconImage");
        public static readonly DependencyProperty ParentProperty = Register<ResultInfo>("Parent");
        public static readonly DependencyProperty CountProperty = Register<int>("Count");
        public static readonly DependencyProperty SizeProperty = Register("Size", 0L, (d, e) => ((ResultInfo)d).OnSizeChanged());
        public static readonly DependencyProperty SelectedSizeProperty = Register("SelectedSize", 0L, (d, e) => ((ResultInfo)d).OnSelectedSizeChanged());
        public static readonly DependencyProperty DeleteProperty = Register("Delete", (bool?)true, (d, e) => ((ResultInfo)d).OnDeleteChanged((bool?)e.NewValue));
        public static readonly DependencyProperty ShowVisualChildrenProperty = Register<bool>("ShowVisualChildren");
        public static readonly DependencyProperty IsExpandedProperty = Register<bool>("IsExpanded");
        public static readonly DependencyProperty IsSelectedProperty = Register<bool>("IsSelected");
        public static readonly DependencyProperty IsMultiSelectedProperty = Register<bool>("IsMultiSelected");
        public static readonly DependencyProperty IsBeingProcessedProperty = Register<bool>("IsBeingProcessed");

        /// <summary>
        /// Whether this node is listed in its parent's VisualChild.
        /// </summary>
        protected bool _toShow = true;

        /// <summary>
        /// While above 0 the children's changes do not make this node recount; it recounts once
        /// when the batch is over.
        /// </summary>
        private int suspended;

        private bool recalculating;

        #region Constructors

        public ResultInfo()
        {
            Child = new ChildCollection(this);
            VisualChild = new ObservableCollection<ResultInfo>();
        }

        public ResultInfo(string name) : this()
        {
            Name = name;
        }

        public ResultInfo(string name, int count, long size) : this(name)
        {
            Count = count;
            Size = size;
        }

        public ResultInfo(string name, int count, long size, bool toShow) : this(name, count, size)
        {
            _toShow = toShow;
        }

        public ResultInfo(string name, int count, long size, bool toShow, DateTime installationDate) : this(name, count, size, toShow)
        {
            InstallationDate = installationDate;
        }

        #endregion

        #region Events

        public event EventHandler SizeChanged;
        public event EventHandler SelectedSizeChanged;
        public event Action<IManualRemovalItemModel> MarkedForRemoval;
        public event Action<IManualRemovalItemModel> RemovedFromMarkedForRemoval;

        #endregion

        #region Properties

        public ObservableCollection<ResultInfo> Child { get; }

        public ObservableCollection<ResultInfo> VisualChild { get; }

        public string Name { get => (string)GetValue(NameProperty); set => SetValue(NameProperty, value); }
        public string LocalizedName { get => (string)GetValue(LocalizedNameProperty); set => SetValue(LocalizedNameProperty, value); }
        public string DataItemName => LocalizedName ?? Name;
        public string Description { get => (string)GetValue(DescriptionProperty); set => SetValue(DescriptionProperty, value); }
        public string PathToFolder { get => (string)GetValue(PathToFolderProperty); set => SetValue(PathToFolderProperty, value); }
        public string IconFile { get => (string)GetValue(IconFileProperty); set => SetValue(IconFileProperty, value); }
        public Icon Icon { get => (Icon)GetValue(IconProperty); set => SetValue(IconProperty, value); }
        public ImageSource IconImage { get => (ImageSource)GetValue(IconImageProperty); set => SetValue(IconImageProperty, value); }
        public ResultInfo Parent { get => (ResultInfo)GetValue(ParentProperty); set => SetValue(ParentProperty, value); }
        public long Size { get => (long)GetValue(SizeProperty); set => SetValue(SizeProperty, value); }
        public long SelectedSize { get => (long)GetValue(SelectedSizeProperty); set => SetValue(SelectedSizeProperty, value); }
        public bool? Delete { get => (bool?)GetValue(DeleteProperty); set => SetValue(DeleteProperty, value); }
        public bool ShowVisualChildren { get => (bool)GetValue(ShowVisualChildrenProperty); set => SetValue(ShowVisualChildrenProperty, value); }
        public bool IsExpanded { get => (bool)GetValue(IsExpandedProperty); set => SetValue(IsExpandedProperty, value); }
        public bool IsSelected { get => (bool)GetValue(IsSelectedProperty); set => SetValue(IsSelectedProperty, value); }
        public bool IsMultiSelected { get => (bool)GetValue(IsMultiSelectedProperty); set => SetValue(IsMultiSelectedProperty, value); }
        public bool IsBeingProcessed { get => (bool)GetValue(IsBeingProcessedProperty); set => SetValue(IsBeingProcessedProperty, value); }

        public virtual int Count
        {
            get => (int)GetValue(CountProperty);
            set
            {
                SetValue(CountProperty, value);
                OnCountChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// The checked size under the name the registry tree uses.
        /// </summary>
        public long CheckedSize { get => SelectedSize; set => SelectedSize = value; }

        /// <summary>
        /// The size under the name a running size count adds to.
        /// </summary>
        public long DeletedSum { get => Size; set => Size = value; }

        public bool Show { get => _toShow; set => _toShow = value; }

        /// <summary>
        /// False for a child that keeps its own check when its parent's changes.
        /// </summary>
        public bool EnableParent { get; set; } = true;

        public bool IsPermanent { get; set; }
        public DateTime InstallationDate { get; }
        public string ExeFile { get; set; }
        public string CurrentCleanType { get; set; }
        public object AssociatedObject { get; set; }
        public object ExtensionItem { get; set; }
        public object Tag { get; set; }

        /// <summary>
        /// Run by the cleaner once this node has been cleaned.
        /// </summary>
        public Action<ResultInfo> AfterClean { get; set; }

        #endregion

        #region Tree

        public void Add(ResultInfo child)
        {
            child.Parent = this;
            Child.Add(child);
        }

        /// <summary>
        /// Adds the children as one batch: this node recounts once, at the end.
        /// </summary>
        public void AddRange(IEnumerable<ResultInfo> children)
        {
            suspended++;
            try
            {
                foreach (var child in children)
                    Add(child);
            }
            finally
            {
                suspended--;
            }
            Recalculate();
            UpdateDeleteFromChildren();
        }

        /// <summary>
        /// Adds the child unless a child of the same name is already listed.
        /// </summary>
        public void AddIfNotExists(ResultInfo child)
        {
            if (FindChild(child.Name) == null)
                Add(child);
        }

        /// <summary>
        /// Walks a ':'-separated path of child names from this node; null when a name is missing.
        /// </summary>
        public ResultInfo Find(string childNames)
        {
            var current = this;
            foreach (var name in childNames.Split(':'))
            {
                current = current.FindChild(name);
                if (current == null)
                    return null;
            }
            return current;
        }

        /// <summary>
        /// Walks a ':'-separated path of child names from this node, creating each missing node
        /// with its parent's check, and returns the last one.
        /// </summary>
        public ResultInfo FindOrCreate(string childNames)
        {
            var current = this;
            foreach (var name in childNames.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var child = current.FindChild(name);
                if (child == null)
                {
                    child = new ResultInfo(name) { Delete = current.Delete ?? true };
                    current.Add(child);
                }
                current = child;
            }
            return current;
        }

        private ResultInfo FindChild(string name)
        {
            return Child.FirstOrDefault(child => child.Name == name);
        }

        /// <summary>
        /// Removes every child. The flag is taken from callers that pass it; clearing is the same
        /// either way.
        /// </summary>
        public void ClearChildren(bool indexingInditModePause = true)
        {
            Child.Clear();
        }

        /// <summary>
        /// Clears the whole subtree, the children's children first.
        /// </summary>
        public void ForceClearAll()
        {
            foreach (var child in Child.ToList())
                child.ForceClearAll();
            ClearChildren();
        }

        /// <summary>
        /// Lists again the shown children, in Child's order, and with deep their own as well.
        /// </summary>
        public void RebuildTree(bool deep)
        {
            VisualChild.Clear();
            foreach (var child in Child)
            {
                if (child._toShow)
                    VisualChild.Add(child);
                if (deep)
                    child.RebuildTree(true);
            }
        }

        /// <summary>
        /// Shows this node, and lists it in its parent's shown children, and so on up to the root.
        /// </summary>
        public void EnableParentVisualChild()
        {
            for (var node = this; node.Parent != null; node = node.Parent)
            {
                node._toShow = true;
                if (!node.Parent.VisualChild.Contains(node))
                    node.Parent.VisualChild.Add(node);
            }
        }

        /// <summary>
        /// Names the node after the language that the pattern's first group takes from its file
        /// name, e.g. "de" from "app_de.dll" gives "German", or unknownLanguage when that is no
        /// known language; the folder is kept as the node's path.
        /// </summary>
        public void SetLanguageLocalizedName(string regExp, string unknownLanguage, string pathToFolder)
        {
            string code = null;
            try
            {
                code = new Regex(regExp).Match(System.IO.Path.GetFileName(Name) ?? string.Empty).Groups[1].Value;
            }
            catch (ArgumentException)
            {
            }
            LocalizedName = LanguagesHelper.CheckPossibleLanguageNames(code, out var language) ? language : unknownLanguage;
            PathToFolder = pathToFolder;
        }

        private void OnChildCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (ResultInfo old in e.OldItems)
                    VisualChild.Remove(old);
            if (e.NewItems != null)
                foreach (ResultInfo added in e.NewItems)
                {
                    added.Parent = this;
                    if (added._toShow && !VisualChild.Contains(added))
                        VisualChild.Add(added);
                }
            if (e.Action == NotifyCollectionChangedAction.Reset)
                RebuildTree(false);
            if (Child.Count == 0 && e.Action != NotifyCollectionChangedAction.Add)
            {
                Count = 0;
                Size = 0;
            }
            if (suspended > 0)
                return;
            Recalculate();
            UpdateDeleteFromChildren();
        }

        /// <summary>
        /// Calls the owner after the collection's own subscribers, so the owner's sums are the
        /// last word on a change.
        /// </summary>
        private sealed class ChildCollection : ObservableCollection<ResultInfo>
        {
            private readonly ResultInfo owner;

            public ChildCollection(ResultInfo owner)
            {
                this.owner = owner;
            }

            protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
            {
                base.OnCollectionChanged(e);
                owner.OnChildCollectionChanged(e);
            }
        }

        #endregion

        #region Sizes and checks

        /// <summary>
        /// Sets the sums from the children (a leaf's checked size from its own size) and, when
        /// they changed, has the parent do the same.
        /// </summary>
        private void Recalculate()
        {
            var before = (Count, Size, SelectedSize);
            recalculating = true;
            try
            {
                if (Child.Count == 0)
                {
                    SelectedSize = Delete == true ? Size : 0;
                }
                else
                {
                    Count = Child.Sum(child => child.Count);
                    Size = Child.Sum(child => child.Size);
                    SelectedSize = Child.Sum(child => child.SelectedSize);
                }
            }
            finally
            {
                recalculating = false;
            }
            if (before != (Count, Size, SelectedSize))
                Parent?.OnChildSumsChanged();
        }

        private void OnChildSumsChanged()
        {
            if (suspended == 0)
                Recalculate();
        }

        private void OnSizeChanged()
        {
            SizeChanged?.Invoke(this, EventArgs.Empty);
            if (!recalculating)
                Recalculate();
        }

        private void OnSelectedSizeChanged()
        {
            SelectedSizeChanged?.Invoke(this, EventArgs.Empty);
            if (!recalculating)
                Parent?.OnChildSumsChanged();
        }

        protected virtual void OnCountChanged(EventArgs e)
        {
            if (!recalculating)
                Parent?.OnChildSumsChanged();
        }

        /// <summary>
        /// Passes a definite check down to the children that follow this node, then refreshes the
        /// sizes and the parent's check.
        /// </summary>
        protected virtual void OnDeleteChanged(bool? value)
        {
            if (value.HasValue && Child.Count > 0)
            {
                suspended++;
                try
                {
                    foreach (var child in Child.ToList())
                        if (child.EnableParent)
                            child.Delete = value;
                }
                finally
                {
                    suspended--;
                }
            }
            Recalculate();
            if (Parent != null && Parent.suspended == 0)
                Parent.UpdateDeleteFromChildren();
        }

        private void UpdateDeleteFromChildren()
        {
            if (Child.Count == 0)
                return;
            bool all = Child.All(child => child.Delete == true);
            bool none = Child.All(child => child.Delete == false);
            Delete = all ? true : none ? false : (bool?)null;
        }

        #endregion

        #region Manual removal

        /// <summary>
        /// An item removed by hand leaves the tree.
        /// </summary>
        public virtual void ManualRemoval(IManualRemovalItemModel itemModel)
        {
            if (itemModel?.Item is ResultInfo removed && removed.Parent != null)
                removed.Parent.Child.Remove(removed);
        }

        protected void ManualRemoval_OnMarkedForRemoval(IManualRemovalItemModel itemModel)
        {
            MarkedForRemoval?.Invoke(itemModel);
        }

        protected void ManualRemoval_OnRemovedFromMarkedForRemoval(IManualRemovalItemModel itemModel)
        {
            RemovedFromMarkedForRemoval?.Invoke(itemModel);
        }

        #endregion

        private static DependencyProperty Register<T>(string name, T defaultValue = default, PropertyChangedCallback changed = null)
        {
            return DependencyProperty.Register(name, typeof(T), typeof(ResultInfo), new PropertyMetadata(defaultValue, changed));
        }
    }
}
