/*
 * Keeps a tree of registry scan result nodes whose counts, sizes and tri-state Delete checkboxes
 * stay consistent as nodes are added or toggled. Nodes are reached by '|'-separated name paths:
 * FindOrCreate builds missing levels, and Find only looks them up. Adding or removing a child
 * changes Count, whose setter raises CountChanged so that each ancestor re-sums its children; Size
 * and CheckedSize are re-summed upward too. A Delete change spreads down to children that follow
 * their parent and up to ancestors, guarded by per-node _toChange flags, and marks or unmarks a
 * manual-removal model held in Tag.
 */
using Alvario.Infrastructure.ManualRemoval;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;

namespace Common
{
    public class RegInfo : ResultInfo
    {
        /// <summary>
        /// Cascade guard read by the static OnDeleteChanged. True means a Delete change on this
        /// node starts a cascade; false means the change is absorbed once.
        /// </summary>
        private bool _toChange = true;

        #region Constructors
        /// <summary>
        /// Count is written before RegInfo_CountChanged is subscribed and while Parent is null, so
        /// that write starts no parent recount.
        /// </summary>
        public RegInfo(string name) //root
        {
            Count = 0;
            Delete = true;
            Parent = null;
            _toShow = true;
            Name = name;
            Child.CollectionChanged += Child_CollectionChanged;
            CountChanged += RegInfo_CountChanged;
        }

        /// <summary>
        /// The new node copies the parent's checkbox, and an intermediate (null) parent gives true;
        /// under a parent whose Delete is false it starts false. Parent is set here, but the node
        /// is not put into parent.Child; FindOrCreate does that.
        /// </summary>
        RegInfo(string name, RegInfo parent) //child
        {
            Count = 0;
            Delete = parent.Delete ?? true;
            Parent = parent;
            _toShow = true;
            Name = name;
            Child.CollectionChanged += Child_CollectionChanged;
            CountChanged += RegInfo_CountChanged;
        }

        /// <summary>
        /// The preset Count stays local until the node is inserted into a parent's Child, where
        /// Child_CollectionChanged adds it to the parent.
        /// </summary>
        public RegInfo(string name, int count)
        {
            Count = count;
            Delete = true;
            Parent = null;
            Name = name;
            Child.CollectionChanged += Child_CollectionChanged;
            CountChanged += RegInfo_CountChanged;
        }


        public RegInfo(string name, int count, bool toShow)
        {
            Count = count;
            Delete = true;
            Parent = null;
            _toShow = toShow;
            Name = name;
            Child.CollectionChanged += Child_CollectionChanged;
            CountChanged += RegInfo_CountChanged;
        }

        /// <summary>
        /// Links node and error both ways: error.AddResource registers this node, and error joins
        /// the static _error list.
        /// </summary>
        public RegInfo(string name, int count, string key, string param, string paramValue, RegistryError error, bool toShow)
        {
            Count = count;
            Delete = true;
            Parent = null;
            _toShow = toShow;
            Key = key;
            Param = param;
            ParamValue = paramValue;
            ErrorType = error;
            error.AddResource(this);
            _error.Add(error);
            Name = name;
            Child.CollectionChanged += Child_CollectionChanged;
            CountChanged += RegInfo_CountChanged;
        }
        #endregion

        #region Events
        /// <summary>
        /// Key, Param and ParamValue default to an empty string, Count to 0 and Error to null;
        /// IconFile and Show take their type defaults, null and false.
        /// </summary>
        public static readonly DependencyProperty KeyProperty = DependencyProperty.Register("Key", typeof(string), typeof(RegInfo), new PropertyMetadata(""));
        public static readonly DependencyProperty ParamProperty = DependencyProperty.Register("Param", typeof(string), typeof(RegInfo), new PropertyMetadata(""));
        public static readonly DependencyProperty ParamValueProperty = DependencyProperty.Register("ParamValue", typeof(string), typeof(RegInfo), new PropertyMetadata(""));
        public static readonly DependencyProperty CountProperty = DependencyProperty.Register("Count", typeof(int), typeof(RegInfo), new PropertyMetadata(0));
        public static readonly DependencyProperty IconFileProperty = DependencyProperty.Register("IconFile", typeof(string), typeof(RegInfo));
        public static DependencyProperty ShowProperty = DependencyProperty.Register("Show", typeof(bool), typeof(RegInfo));
        public static readonly DependencyProperty ErrorProperty = DependencyProperty.Register("Error", typeof(RegistryError), typeof(RegInfo), new PropertyMetadata(null));
        /// <summary>
        /// Static, so every RegInfo shares one list, and the Error property returns that same list
        /// from any node.
        /// </summary>
        public static ObservableCollection<RegistryError> _error = new ObservableCollection<RegistryError>();
        private event EventHandler CountChanged;
        #endregion

        #region Property
        /// <summary>
        /// CountChanged is raised on every write, even an unchanged value, so each assignment makes
        /// the parent re-sum.
        /// </summary>
        public override int Count
        {
            get
            {
                return (int)GetValue(CountProperty);
            }
            set
            {
                SetValue(CountProperty, value);
                OnCountChanged(EventArgs.Empty);
            }
        }

        public string Key
        {
            get
            {
                return (string)GetValue(KeyProperty);
            }
            set
            {
                SetValue(KeyProperty, value);
            }
        }

        public string Param
        {
            get
            {
                return (string)GetValue(ParamProperty);
            }
            set
            {
                SetValue(ParamProperty, value);
            }
        }

        public string ParamValue
        {
            get
            {
                return (string)GetValue(ParamValueProperty);
            }
            set
            {
                SetValue(ParamValueProperty, value);
            }
        }

        public RegistryError ErrorType
        {
            get { return (RegistryError)GetValue(ErrorProperty); }
            set { SetValue(ErrorProperty, value); }
        }

        public RegInfo Parent
        {
            get { return (RegInfo)GetValue(ParentProperty); }
            set { SetValue(ParentProperty, value); }
        }

        public string IconFile
        {
            get { return GetValue(IconFileProperty) as string; }
            set { SetValue(IconFileProperty, value); }
        }

        public bool Show
        {
            get { return (bool)GetValue(ShowProperty); }
            set { SetValue(ShowProperty, value); }
        }

        public RegistryError RegErrorTypes { get; set; }
        public RegErrorTypes LastCleanErrorType { get; set; }

        public ObservableCollection<RegistryError> Error
        {
            get
            {
                return _error;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Parent is set first so the child's later upward walks reach this node. The insert fires
        /// Child_CollectionChanged, which adds the child's Count here.
        /// </summary>
        public void Add(RegInfo ri_child)
        {
            ri_child.Parent = this;
            Child.Add(ri_child);
        }

        /// <summary>
        /// Walks the path one name at a time, creating missing levels, and returns the last node.
        /// Empty segments are dropped, so "A||B" equals "A|B" and an empty path returns this node.
        /// On a childless root, "A|B" creates A, then B under A, and returns B.
        /// </summary>
        public RegInfo FindOrCreate(string childNames)
        {
            string[] names = childNames.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            RegInfo current = this;
            foreach (string name in names)
            {
                RegInfo child = current._findChildByName(name);
                if (child == null)
                {
                    // Names in PermanentItems become top-level nodes: below the top, the new node is
                    // attached to this node through Add and then also to the current node, so the
                    // path lookup continues from it.
                    if (PermanentItems.NameList.ContainsKey(name))
                    {
                        RegInfo permanentItemInfo = new RegInfo(name)
                        {
                            IsPermanent = true
                        };
                        if (PermanentItems.NameList[name] != null)
                        {
                            permanentItemInfo.Delete = PermanentItems.NameList[name].Delete;
                        }
                        permanentItemInfo.ShowVisualChildren = true;
                        // At the top level the node is added only by the Child.Add below and keeps
                        // the null Parent given by the one-argument constructor.
                        if (current != this)
                            Add(permanentItemInfo);
                        child = permanentItemInfo;
                    }
                    else
                    {

                        // Only nodes created here get EnableParent, so only they follow a parent's
                        // checkbox in RecalculateChildDelete; permanent items keep their own
                        // Delete.
                        child = new RegInfo(name, current)
                        {
                            EnableParent = true
                        };
                    }
                    current.Child.Add(child);
                }
                current = child;
            }
            return current;
        }

        /// <summary>
        /// Returns null at the first missing level and never creates. Empty segments are kept here,
        /// so "A||B" looks for a child with an empty name under A.
        /// </summary>
        public RegInfo Find(string childNames)
        {
            string[] names = childNames.Split(new char[] { '|' }, StringSplitOptions.None);

            RegInfo current = this;
            foreach (string name in names)
            {
                current = current._findChildByName(name);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Linear, case-sensitive ordinal comparison; with duplicate names the first child in
        /// collection order wins.
        /// </summary>
        private RegInfo _findChildByName(string name)
        {
            foreach (RegInfo child in Child)
            {
                if (child.Name == name)
                {
                    return child;
                }
            }
            return null;
        }

        private static void OnDeleteChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RegInfo registryInfo = (RegInfo)d;
            // A node whose flag was cleared by a neighbour's cascade takes this change without
            // cascading further and re-arms its flag, so one user toggle spreads through the tree
            // once instead of re-entering from every node it touches. Flags that no change
            // re-armed are re-armed after the cascade.
            if (registryInfo._toChange)
            {
                // Children and ancestors are flagged first so that the Delete writes below do
                // not each start their own cascade.
                registryInfo._setFlagToChild(false);
                registryInfo.RecalculateChildDelete();
                registryInfo._setFlagToParents(false);
                registryInfo.RecalculateParentDelete();
                registryInfo._setFlagToChild(true);
                registryInfo._setFlagToParents(true);
            }
            else
            {
                registryInfo._toChange = true;
            }
        }

        private void RegInfo_CountChanged(object sender, EventArgs e)
        {
            RecalculateParentCount();
        }

        /// <summary>
        /// For each ancestor, recomputes Delete from its direct children, counting true as 1, null
        /// as 0.5 and false as 0. A sum of 0 gives false, a sum equal to the child count gives
        /// true, and anything else gives null. For example, true, true, false gives 2 of 3, so
        /// null, and null, null gives 1 of 2, so null.
        /// </summary>
        private void RecalculateParentDelete()
        {
            {
                RegInfo parent = Parent;
                while (parent != null)
                {
                    double cnt = 0.0;
                    foreach (RegInfo child in parent.Child)
                    {
                        if (child.Delete == true)
                        {
                            cnt++;
                        }// if item is intermediate then it eq 0.5 so sum of 2 intemediates can eq 1
                        else if (child.Delete is null)
                        {
                            cnt = cnt + 0.5;
                        }
                    }
                    if (cnt == 0)
                    {
                        parent.Delete = false;
                    }
                    else if (cnt == parent.Child.Count)
                    {
                        parent.Delete = true;
                    }
                    else
                    {
                        parent.Delete = null;
                    }

                    parent = parent.Parent;
                }
            }
            // Size totals are refreshed after the checkbox walk so the checked sizes of each
            // ancestor reflect the new Delete values.
            RecalculateParentSize();
        }

        /// <summary>
        /// Pushes this node's Delete down to every descendant that follows its parent and
        /// refreshes the checked sizes along the way.
        /// </summary>
        private void RecalculateChildDelete()
        {
            if (Child != null)
            {
                foreach (RegInfo child in Child)
                {
                    // A child without EnableParent stops the descent, so none of its descendants
                    // are updated, even those that have EnableParent.
                    if (child.EnableParent)
                    {
                        // The child was flagged beforehand, so this write is absorbed rather than
                        // cascading; a null Delete copies the intermediate state downward.
                        child.Delete = Delete;
                        child.RecalculateChildDelete();
                        child.RecalculateParentCheckedSize();
                    }
                }
            }
        }

        /// <summary>
        /// Adjusts Count by the child's Count instead of re-summing; adding a child with Count 5 to
        /// a node with 3 gives 8. Other actions change no count but still refresh sizes.
        /// </summary>
        private void Child_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    if (e.NewItems == null || e.NewItems.Count == 0)
                        return;
                    Count += (e.NewItems[0] as RegInfo).Count;
                    break;
                case NotifyCollectionChangedAction.Remove:
                    if (e.OldItems == null || e.OldItems.Count == 0)
                        return;
                    Count -= (e.OldItems[0] as RegInfo).Count;
                    break;
            }
            RecalculateParentSize();
        }

        /// <summary>
        /// Sets the parent's Size to the sum of its children's Size, for example 10 and 30 give 40,
        /// then refreshes its CheckedSize and recurses up to the root.
        /// </summary>
        private void RecalculateParentSize()
        {
            if (Parent != null)
            {
                long size = 0;

                foreach (RegInfo child in Parent.Child)
                {
                    size += child.Size;
                }
                Parent.Size = size;
                RecalculateParentCheckedSize();
                Parent.RecalculateParentSize();
            }
        }

        /// <summary>
        /// One level only: sums CheckedSize of children whose Delete is true or null. Children at
        /// 100 (true), 40 (null) and 60 (false) give the parent 140.
        /// </summary>
        private void RecalculateParentCheckedSize()
        {
            if (Parent != null)
            {
                long size = 0;

                foreach (RegInfo child in Parent.Child)
                {
                    if (!(child.Delete == false))
                    {
                        size += child.CheckedSize;
                    }
                }
                Parent.CheckedSize = size;
            }
        }

        /// <summary>
        /// Each write to Parent.Count, including the reset to 0, raises the parent's CountChanged,
        /// so the grandparent re-sums after every step; the last write leaves all ancestors
        /// correct.
        /// </summary>
        private void RecalculateParentCount()
        {
            if (Parent != null)
            {
                Parent.Count = 0;
                foreach (RegInfo child in Parent.Child)
                {
                    Parent.Count = Parent.Count + child.Count;
                }
            }
        }

        protected override void OnCountChanged(EventArgs e)
        {
            if (CountChanged != null)
            {
                CountChanged(this, e);
            }
        }

        /// <summary>
        /// Covers every descendant, not only EnableParent ones, so any write reaching them during a
        /// cascade is absorbed.
        /// </summary>
        private void _setFlagToChild(bool flag)
        {
            if (Child == null)
            {
                return;
            }

            foreach (RegInfo child in Child)
            {
                child._toChange = flag;
                child._setFlagToChild(flag);
            }
        }

        private void _setFlagToParents(bool flag)
        {
            if (Parent == null)
            {
                return;
            }

            Parent._toChange = flag;
            Parent._setFlagToParents(flag);
        }

        public override string ToString()
        {
            return Name;
        }
        #endregion

        /// <summary>
        /// Marks the model for removal only when Delete is true; false and the intermediate null
        /// both unmark it.
        /// </summary>
        protected override void OnDeleteChanged(bool? value)
        {
            base.OnDeleteChanged(value);
            if (Tag is IManualRemovalItemModel ncModel)
            {
                if (value.HasValue && value.GetValueOrDefault())
                    ManualRemoval_OnMarkedForRemoval(ncModel);
                else
                    ManualRemoval_OnRemovedFromMarkedForRemoval(ncModel);
            }
        }

        public override void ManualRemoval(IManualRemovalItemModel itemModel)
        {
            base.ManualRemoval(itemModel);
        }
    }
}
