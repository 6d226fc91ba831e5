/*
 * Builds one row of a hierarchical list view by binding the row's selection, expansion, name,
 * folder path and child collection to a ResultInfo object, and its columns to the owning
 * CleanMyPCTreeListView. Each dependency property change enters through a static callback, which
 * casts the sender and calls an instance handler. Selection, expansion and child-collection
 * changes, plus filtered mouse presses, are forwarded to ParentTreeListView. Level is derived from
 * ParentItem and turned into the pixel indent LevelOffset, while HasItems follows the bound child
 * count. Clicks that land inside a check box or expander are kept from reaching the view or
 * toggling expansion.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Data;
using System.Windows.Controls;
using System.Collections.Specialized;
using System.Collections;
using System.Windows.Media;
using Common;
namespace CleanMyPC.Controls
{
    /// <summary>
    /// Represents an element in the CleanMyPCTreeListView control.
    /// The CleanMyPCTreeListViewItem is a Control that supports hierarchical items.
    /// </summary>
    public class CleanMyPCTreeListViewItem : Control
    {
        /// <summary>
        /// The number of pixels each TreeViewItem is indented relative to its parent.
        /// </summary>
        public const double LevelIndentation = 8.0;

        /// <summary>
        /// Two-way by default, so a change made on the row is written back to the bound data item's
        /// IsSelected, and a change on the data item reaches this row.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(CleanMyPCTreeListViewItem), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsSelectedChanged));
        public static readonly DependencyProperty IsMultiSelectedProperty = DependencyProperty.Register("IsMultiSelected", typeof(bool), typeof(CleanMyPCTreeListViewItem), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool), typeof(CleanMyPCTreeListViewItem), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsExpandedChanged));
        /// <summary>
        /// Level starts at 0 for a root row; each change recomputes LevelOffset in OnLevelChanged.
        /// </summary>
        public static readonly DependencyProperty LevelProperty = DependencyProperty.Register("Level", typeof(int), typeof(CleanMyPCTreeListViewItem), new FrameworkPropertyMetadata(0, OnLevelChanged));

        /// <summary>
        /// Derived as Level * LevelIndentation * 2, so a row at Level 3 gets 3 * 8 * 2 = 48 pixels.
        /// </summary>
        public static readonly DependencyProperty LevelOffsetProperty = DependencyProperty.Register("LevelOffset", typeof(double), typeof(CleanMyPCTreeListViewItem), new UIPropertyMetadata(0.0));
        /// <summary>
        /// Setting ParentItem recomputes this row's Level from the parent's current Level. A later
        /// change to the parent's Level does not reach rows already attached to it.
        /// </summary>
        public static readonly DependencyProperty ParentItemProperty = DependencyProperty.Register("ParentItem", typeof(CleanMyPCTreeListViewItem), typeof(CleanMyPCTreeListViewItem), new FrameworkPropertyMetadata(null, OnParentItemChanged));
        public static readonly DependencyProperty DataItemProperty = DependencyProperty.Register("DataItem", typeof(ResultInfo), typeof(CleanMyPCTreeListViewItem), new UIPropertyMetadata(null));
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(CleanMyPCTreeListViewItem), new FrameworkPropertyMetadata(null, OnItemsSourceChanged));
        /// <summary>
        /// Drives HasItems: any count above zero makes HasItems true.
        /// </summary>
        public static readonly DependencyProperty ChildDataItemsCountProperty = DependencyProperty.Register("ChildDataItemsCount", typeof(int), typeof(CleanMyPCTreeListViewItem), new FrameworkPropertyMetadata(0, OnChildDataItemsCountChanged));
        public static readonly DependencyProperty HasItemsProperty = DependencyProperty.Register("HasItems", typeof(bool), typeof(CleanMyPCTreeListViewItem), new UIPropertyMetadata(false));
        public static readonly DependencyProperty DataItemNameProperty = DependencyProperty.Register("DataItemName", typeof(string), typeof(CleanMyPCTreeListViewItem), new FrameworkPropertyMetadata(null, OnDataItemNameChanged));
        public static readonly DependencyProperty PathToFolderProperty = DependencyProperty.Register("PathToFolder", typeof(string), typeof(CleanMyPCTreeListViewItem), new FrameworkPropertyMetadata(null, OnPathToFolderChanged));
        /// <summary>
        /// Defaults to true because DataItemName and PathToFolder both start as null, which compare
        /// equal.
        /// </summary>
        public static readonly DependencyProperty IsNameAndPathToFolderEqualProperty = DependencyProperty.Register("IsNameAndPathToFolderEqual", typeof(bool), typeof(CleanMyPCTreeListViewItem), new UIPropertyMetadata(true));
        /// <summary>
        /// The default collection in the metadata is one instance shared by every row that has no
        /// value of its own; the constructor replaces it with a binding to the parent view's
        /// Columns.
        /// </summary>
        public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register("Columns", typeof(GridViewColumnCollection), typeof(CleanMyPCTreeListViewItem), new FrameworkPropertyMetadata(new GridViewColumnCollection()));

        static CleanMyPCTreeListViewItem()
        {
            // Points WPF at the implicit style keyed by this type, so the row's template comes
            // from a resource rather than from Control's.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CleanMyPCTreeListViewItem), new FrameworkPropertyMetadata(typeof(CleanMyPCTreeListViewItem)));
        }

        /// <summary>
        /// make the CleanMyPCTreeListViewItem itself
        /// </summary>
        /// <param name="dataItem"></param>
        /// <param name="childItemsPropertyName"></param>
        /// <param name="bindingToChildCount"></param>
        /// <param name="parentTreeListView"></param>
        public CleanMyPCTreeListViewItem(ResultInfo dataItem, string childItemsPropertyName, BindingBase bindingToChildCount, CleanMyPCTreeListView parentTreeListView)
        {
            DataItem = dataItem;
            // Assigned before any binding is set: a binding whose source value differs from the
            // default fires the change callback at once, and OnIsSelectedChanged and
            // OnIsExpandedChanged both call into ParentTreeListView.
            this.ParentTreeListView = parentTreeListView;

            // The child collection is read from whichever property on dataItem is named by
            // childItemsPropertyName, so one row type can serve data items with differently named
            // child lists.
            BindingExpressionBase bindingExpressionItemsSource = SetBinding(ItemsSourceProperty, new Binding(childItemsPropertyName) { Source = dataItem });
            // The caller supplies the whole child-count binding, and it is used unchanged.
            BindingExpressionBase bindingExpressionChildDataItemsCount = SetBinding(ChildDataItemsCountProperty, bindingToChildCount);
            BindingExpressionBase bindingExpressionIsExpanded = SetBinding(IsExpandedProperty, new Binding("IsExpanded") { Source = dataItem });
            BindingExpressionBase bindingExpressionIsSelected = SetBinding(IsSelectedProperty, new Binding("IsSelected") { Source = dataItem });
            BindingExpressionBase bindingExpressionIsMultiSelected = SetBinding(IsMultiSelectedProperty, new Binding("IsMultiSelected") { Source = dataItem });
            BindingExpressionBase bindingExpressionDataItemName = SetBinding(DataItemNameProperty, new Binding("DataItemName") { Source = dataItem });
            BindingExpressionBase bindingExpressionPathToFolder = SetBinding(PathToFolderProperty, new Binding("PathToFolder") { Source = dataItem });
            // Binding to the view's Columns lets every row lay out its cells against the view's
            // column set.
            BindingExpressionBase bindingExpressionColumns = SetBinding(ColumnsProperty, new Binding("Columns") { Source = this.ParentTreeListView });
        }

        /// <summary>
        /// Gets or sets a value indicating whether the item is selected.
        /// </summary>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public bool IsMultiSelected
        {
            get { return (bool)GetValue(IsMultiSelectedProperty); }
            set { SetValue(IsMultiSelectedProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the ListViewItem item is expanded.
        /// </summary>
        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        /// <summary>
        /// Gets the nested depth of this item
        /// </summary>
        public int Level
        {
            get { return (int)GetValue(LevelProperty); }
            set { SetValue(LevelProperty, value); }
        }

        /// <summary>
        /// Gets or sets the offset
        /// </summary>
        public double LevelOffset
        {
            get { return (double)GetValue(LevelOffsetProperty); }
            set { SetValue(LevelOffsetProperty, value); }
        }

        /// <summary>
        /// Gets the parent item
        /// </summary>
        public CleanMyPCTreeListViewItem ParentItem
        {
            get { return (CleanMyPCTreeListViewItem)GetValue(ParentItemProperty); }
            set { SetValue(ParentItemProperty, value); }
        }

        public ResultInfo DataItem
        {
            get { return (ResultInfo)GetValue(DataItemProperty); }
            set { SetValue(DataItemProperty, value); }
        }

        /// <summary>
        /// Standard Items Source for CleanMyPCTreeListView items
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// CleanMyPCTreeListView items child count
        /// </summary>
        public int ChildDataItemsCount
        {
            get { return (int)GetValue(ChildDataItemsCountProperty); }
            set { SetValue(ChildDataItemsCountProperty, value); }
        }

        public bool HasItems
        {
            get { return (bool)GetValue(HasItemsProperty); }
            set { SetValue(HasItemsProperty, value); }
        }

        /// <summary>
        /// Name to show on the Item
        /// </summary>
        public string DataItemName
        {
            get { return (string)GetValue(DataItemNameProperty); }
            set { SetValue(DataItemNameProperty, value); }
        }    

        public string PathToFolder
        {
            get { return (string)GetValue(PathToFolderProperty); }
            set { SetValue(PathToFolderProperty, value); }
        }

        public bool IsNameAndPathToFolderEqual
        {
            get { return (bool)GetValue(IsNameAndPathToFolderEqualProperty); }
            set { SetValue(IsNameAndPathToFolderEqualProperty, value); }
        }

        /// <summary>
        /// Control property changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void OnIsSelectedChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            CleanMyPCTreeListViewItem sendingTreeListViewItem = (CleanMyPCTreeListViewItem)sender;
            bool newValue = (bool)e.NewValue;
            bool oldValue = (bool)e.OldValue;

            sendingTreeListViewItem.OnIsSelectedChanged(oldValue, newValue);
        }
        private static void OnIsExpandedChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            CleanMyPCTreeListViewItem sendingTreeListViewItem = (CleanMyPCTreeListViewItem)sender;
            bool newValue = (bool)e.NewValue;
            bool oldValue = (bool)e.OldValue;

            sendingTreeListViewItem.OnIsExpandedChanged(oldValue, newValue);
        }
        private static void OnLevelChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            CleanMyPCTreeListViewItem sendingTreeListViewItem = (CleanMyPCTreeListViewItem)sender;
            int newValue = (int)e.NewValue;
            int oldValue = (int)e.OldValue;

            sendingTreeListViewItem.OnLevelChanged(oldValue, newValue);
        }
        private static void OnParentItemChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            CleanMyPCTreeListViewItem sendingTreeListViewItem = (CleanMyPCTreeListViewItem)sender;
            CleanMyPCTreeListViewItem newValue = (CleanMyPCTreeListViewItem)e.NewValue;
            CleanMyPCTreeListViewItem oldValue = (CleanMyPCTreeListViewItem)e.OldValue;

            sendingTreeListViewItem.OnParentItemChanged(oldValue, newValue);
        }
        private static void OnItemsSourceChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            CleanMyPCTreeListViewItem sendingTreeListViewItem = (CleanMyPCTreeListViewItem)sender;
            IEnumerable newValue = (IEnumerable)e.NewValue;
            IEnumerable oldValue = (IEnumerable)e.OldValue;

            // The new collection is subscribed before the old one is unsubscribed. A new delegate
            // is built from the same method each time, and -= still removes it because delegates
            // with equal target and method compare equal.
            INotifyCollectionChanged notifyCollection;
            // Subscribe to the CollectionChanged event of the ItemsSource, if it supports it
            notifyCollection = newValue as INotifyCollectionChanged;
            // A plain IEnumerable without change notification is never watched, so later edits to
            // it are not reported.
            if (notifyCollection != null)
                notifyCollection.CollectionChanged += new NotifyCollectionChangedEventHandler(sendingTreeListViewItem.updatableChildCollection_CollectionChanged);

            // Unsubscribe from CollectionChanged on the old collection
            notifyCollection = oldValue as INotifyCollectionChanged;
            if (notifyCollection != null)
                notifyCollection.CollectionChanged -= new NotifyCollectionChangedEventHandler(sendingTreeListViewItem.updatableChildCollection_CollectionChanged);

            // Fire OnItemsSourceChanged
            sendingTreeListViewItem.OnItemsSourceChanged(oldValue, newValue);
        }
        private static void OnChildDataItemsCountChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            CleanMyPCTreeListViewItem sendingTreeListViewItem = (CleanMyPCTreeListViewItem)sender;
            int newValue = (int)e.NewValue;
            int oldValue = (int)e.OldValue;

            sendingTreeListViewItem.OnChildDataItemsCountChanged(oldValue, newValue);
        }
        private static void OnDataItemNameChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            CleanMyPCTreeListViewItem sendingTreeListViewItem = (CleanMyPCTreeListViewItem)sender;
            string newValue = (string)e.NewValue;
            string oldValue = (string)e.OldValue;

            sendingTreeListViewItem.OnDataItemNameChanged(oldValue, newValue);
        }

        private static void OnPathToFolderChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            CleanMyPCTreeListViewItem sendingTreeListViewItem = (CleanMyPCTreeListViewItem)sender;
            string newValue = (string)e.NewValue;
            string oldValue = (string)e.OldValue;

            sendingTreeListViewItem.OnPathToFolderChanged(oldValue, newValue);
        }
        /// <summary>
        /// Triggers CleanMyPCTreeListViewItem events
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        protected virtual void OnIsSelectedChanged(bool oldValue, bool newValue)
        {
            ParentTreeListView.OnChildIsSelectedChanged(this, oldValue, newValue);
        }
        protected virtual void OnIsExpandedChanged(bool oldValue, bool newValue)
        {
            ParentTreeListView.OnChildIsExpandedChanged(this, oldValue, newValue);
        }
        private void OnLevelChanged(int oldValue, int newValue)
        {
            // With Level 2 this gives 2 * 8.0 * 2.0 = 32.0.
            LevelOffset = (double)newValue * LevelIndentation * 2.0;
        }
        protected virtual void OnParentItemChanged(CleanMyPCTreeListViewItem oldValue, CleanMyPCTreeListViewItem newValue)
        {
            // A null parent makes this a root row at Level 0. Otherwise, under a parent at Level
            // 2, this row becomes Level 3.
            if (newValue == null)
                Level = 0;
            else
                // Set own level to one below the new parent.
                Level = newValue.Level + 1;
        }
        protected virtual void OnChildDataItemsCountChanged(int oldValue, int newValue)
        {
            // A count of zero or less hides the expander state by making HasItems false.
            HasItems = (newValue > 0);
        }

        /// <summary>
        /// Every add, remove, replace, move or reset on the watched collection is reported as an
        /// ItemsSource change, with the same collection as old and new value. The parent view
        /// therefore gets the same call it would get for a full replacement.
        /// </summary>
        private void updatableChildCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            IEnumerable items = ItemsSource;
            OnItemsSourceChanged(items, items);
        }

        /// <summary>
        /// Triggers CleanMyPCTreeListView Events
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        protected virtual void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            ParentTreeListView.OnChildItemsSourceChanged(this, oldValue, newValue);
        }
        protected virtual void OnDataItemNameChanged(string oldValue, string newValue)
        {
            // Uses ordinal string equality. With both values null the result is true, and with one
            // of them null it is false.
            IsNameAndPathToFolderEqual = newValue == PathToFolder;
        }
        protected virtual void OnPathToFolderChanged(string oldValue, string newValue)
        {
            // Mirror of OnDataItemNameChanged, so the flag is correct whichever of the two bound
            // values arrives last.
            IsNameAndPathToFolderEqual = newValue == DataItemName;
        }

        /// <summary>
        /// Control handlers
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            // Only left and right presses are forwarded; middle and extended buttons reach neither
            // the view nor the modifier checks.
            if (NotIgnoredSourceType(e.Source, e.OriginalSource) && (e.ChangedButton == MouseButton.Left || e.ChangedButton == MouseButton.Right ))  
            {
                // The modifier keys are read at the moment of the press, not from the event
                // arguments.
                bool ctrlDown = (Keyboard.Modifiers & ModifierKeys.Control) != 0;
                bool shiftDown = (Keyboard.Modifiers & ModifierKeys.Shift) != 0;

                // The view receives the row together with both modifier flags, so it can tell a
                // plain click from a Ctrl or Shift click.
                ParentTreeListView.OnChildPreviewMouseDown(this, e, ctrlDown, shiftDown);
            }
        }
        /// <summary>
        /// In there we want to eliminate the click on the return value of the visual tree hellper
        /// </summary>
        /// <param name="source"></param>
        /// <param name="originalSource"></param>
        /// <returns></returns>
        private bool NotIgnoredSourceType(object source, object originalSource)
        {
            // Walks visual parents from the element actually hit up to the element that raised the
            // event. Any ignored control type on that path rejects the click.
            DependencyObject ancestorSource = originalSource as DependencyObject;

            // If the walk reaches the root without meeting source, ancestorSource ends as null and
            // the templated-parent loop below is skipped.
            while (ancestorSource != null && ancestorSource != source)
            {
                // Contains compares exact types, so a subclass of CheckBox that is not in the list
                // is not ignored.
                if (IgnoreMouseClickTypes.Contains(ancestorSource.GetType()))
                {
                    return false; // This OriginalSource type should be ignored.
                }
                ancestorSource = VisualTreeHelper.GetParent(ancestorSource);
            }

            // After the loop, ancestorSource is either source or null. Following TemplatedParent
            // from here catches clicks on parts generated inside an ignored control's template.
            FrameworkElement frameworkElement = ancestorSource as FrameworkElement;

            while (frameworkElement != null)
            {
                if (IgnoreMouseClickTypes.Contains(frameworkElement.GetType()))
                {
                    return false; // This TemplatedParent type should be ignored.
                }

                frameworkElement = frameworkElement.TemplatedParent as FrameworkElement;
            }

            // Last of all, the element that raised the event is checked itself.
            if (IgnoreMouseClickTypes.Contains(source.GetType()))
            {
                return false; // This Source type should be ignored.
            }

            return true; // OriginalSource was not a type to ignore.
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            // A double-click toggles expansion only on rows that have children and only when it
            // did not land on a check box or expander.
            if (NotIgnoredSourceType(e.Source, e.OriginalSource) && HasItems)
                IsExpanded = !IsExpanded;
        }

        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);

            // Right-button releases on ignored controls are dropped in the same way as presses.
            if (NotIgnoredSourceType(e.Source, e.OriginalSource))
            {
                ParentTreeListView.OnChildMouseRightButtonUp(this, e);
            }
        }


        /// <summary>
        /// Set once in the constructor. Every forwarding handler dereferences it, so a row needs a
        /// non-null view.
        /// </summary>
        public readonly CleanMyPCTreeListView ParentTreeListView;

        /// <summary>
        /// Static and shared by all rows: presses on these control types are left to the controls
        /// themselves.
        /// </summary>
        static List<Type> IgnoreMouseClickTypes = new List<Type>() { typeof(CheckBox), typeof(CleanMyPCCheckBox), typeof(CleanMyPCTreeListViewExpander) };
    }
}
