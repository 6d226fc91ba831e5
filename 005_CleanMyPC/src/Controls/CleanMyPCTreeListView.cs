/*
 * Shows a tree of Common.ResultInfo objects as flat, column-aligned rows and realizes only the
 * rows near the viewport. Setting ItemsSource copies its roots into Items. The Items change
 * callback then flattens every root, plus the descendants of expanded items, into
 * itemContainersStorage in preorder, reusing one cached row container per data object. ShowItems
 * places the slice around the scroll position into the template's panel, between two spacer
 * elements whose heights stand in for the rest. Row containers call back into the OnChild*
 * methods, which keep the flat list, SelectedItems and the panel in step; keyboard handling,
 * column fitting and header-click sorting all work on that same list. Nothing is shown until
 * OnApplyTemplate has found the scroller and panel parts.
 */
namespace CleanMyPC.Controls
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Reflection;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Data;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Windows.Media.Imaging;
	using Common = global::Common;

    /// <summary>
    /// A TreeView-like control that is based on the ListView's visualization
    /// </summary>
    public class CleanMyPCTreeListView : Control
    {
        /// <summary>
        /// Carries the flag given to DoDeleteOrBlackList to DeleteItemsInvoked handlers; the Delete
        /// and Back keys always pass true.
        /// </summary>
        public class DeleteEventArgs : EventArgs
        {
            public DeleteEventArgs(bool justDelete)
            {
                this.JustDelete = justDelete;
            }

            public bool JustDelete { get; set; }
        }

		/// <summary>
		/// Pairs the row container that received a right-button release with the original mouse
		/// arguments, for MouseRightUpItemInvoked subscribers raised from
		/// OnChildMouseRightButtonUp.
		/// </summary>
		public class ItemMouseUpEventArgs : EventArgs
		{
			public ItemMouseUpEventArgs(CleanMyPCTreeListViewItem item, MouseButtonEventArgs e)
			{
				Item = item;
				this.e = e;
			}

			public CleanMyPCTreeListViewItem Item { get; set; }
			
			public MouseButtonEventArgs e { get; set; }
		}

        /// <summary>
        /// Template part found in OnApplyTemplate; until then it is null and ShowItems,
        /// DrawBackground and OnChildIsExpandedChanged return without doing anything.
        /// </summary>
        private ScrollViewer svItemsScroller;
        /// <summary>
        /// Holds the realized rows. ShowItems treats child 0 as the top spacer and the last child
        /// as the bottom spacer, and keeps every row container strictly between them.
        /// </summary>
        private Panel pItemsPanel;
        /// <summary>
        /// Header row template part, searched through the visual tree to reach the individual
        /// GridViewColumnHeader elements for width fitting and sort clicks.
        /// </summary>
        private GridViewHeaderRowPresenter gvhrpHeaderRow;
        /// <summary>
        /// Flat, display-ordered list of every row that is currently reachable: roots plus the
        /// descendants of expanded items, each parent directly before its subtree. Heights,
        /// visibility, keyboard moves and selection ranges are all computed from positions in this
        /// list, so it must stay in the same order as the tree on screen.
        /// </summary>
        private List<CleanMyPCTreeListViewItem> itemContainersStorage;
        /// <summary>
        /// Every container created for the current ItemsSource, looked up by data object reference
        /// when rows are regenerated, so an item keeps the same container and its state. It is
        /// emptied, with its bindings cleared, only when ItemsSource is replaced by a different
        /// object.
        /// </summary>
        private List<CleanMyPCTreeListViewItem> itemContainersStorageCache;
        /// <summary>
        /// Zero-height placeholders whose heights ShowItems sets to the total height of unrealized
        /// rows above and below, so the scroller's extent matches the whole list.
        /// </summary>
        private FrameworkElement HiddenItemsOnTop;
        private FrameworkElement HiddenItemsOnBottom;

        /// <summary>
        /// Kept in selection order by OnChildIsSelectedChanged, so the last entry is the most
        /// recently selected row; arrow keys, Left and shift-click use that entry as their anchor.
        /// </summary>
        public List<CleanMyPCTreeListViewItem> SelectedItems = new List<CleanMyPCTreeListViewItem>();

		#region Constructors

		/// <summary>
		/// Initializes the <see cref="CleanMyPCTreeListView"/> class.
		/// </summary>
		static CleanMyPCTreeListView()
        {
            // Points the default style key at this type so the theme style for it, and therefore
            // the template with the PART_ names looked up later, is applied.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CleanMyPCTreeListView), new FrameworkPropertyMetadata(typeof(CleanMyPCTreeListView)));
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="CleanMyPCTreeListView"/> class.
        /// </summary>
        public CleanMyPCTreeListView()
        {
            // Spacers start empty; their real heights are set on the first ShowItems call that
            // gets past its early checks.
            this.HiddenItemsOnTop = new FrameworkElement() { Height = 0 };
            this.HiddenItemsOnBottom = new FrameworkElement() { Height = 0 };
            // Space toggling of Delete flags is on by default, while CanDeleteFromList stays
            // false, so the Delete key raises nothing until a caller enables it.
            this.CanCheckUncheck = true;

            // Registered with handledEventsToo set, so header thumb drag events still arrive here
            // after the header itself has marked them handled.
            this.AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(this.DragDelta), true);
            this.AddHandler(Thumb.DragCompletedEvent, new DragCompletedEventHandler(this.DragCompleted), true);
            // Also registered for handled events; DragDoubleClicked ignores double clicks whose
            // source is not a column header thumb.
            this.AddHandler(MouseDoubleClickEvent, new MouseButtonEventHandler(this.DragDoubleClicked), true);
        }
        #endregion Constructors

        /// <summary>
        /// Identifies the <see cref="CleanMyPCTreeListView.ItemsSource"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(IEnumerable), typeof(CleanMyPCTreeListView),
            new FrameworkPropertyMetadata((IEnumerable)null, new PropertyChangedCallback(OnItemsSourceChanged)));

        /// <summary>
        /// The root items as a list; its change callback, not ItemsSource directly, is what builds
        /// the flattened rows and shows them.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register(
            "Items", typeof(List<Common.ResultInfo>), typeof(CleanMyPCTreeListView),
            new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnItemsChanged)));

        /// <summary>
        /// Identifies the <see cref="CleanMyPCTreeListView.ChildItemsPropertyName"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ChildItemsPropertyNameProperty = DependencyProperty.Register(
            "ChildItemsPropertyName", typeof(string), typeof(CleanMyPCTreeListView),
            new FrameworkPropertyMetadata((string)null, new PropertyChangedCallback(OnChildItemsPropertyNameChanged)));

        /// <summary>
        /// Identifies the <see cref="Columns"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register(
            "Columns", typeof(GridViewColumnCollection), typeof(CleanMyPCTreeListView),
            new FrameworkPropertyMetadata(new GridViewColumnCollection(), new PropertyChangedCallback(OnColumnsChanged)));

		/// <summary>
		/// Identifies the <see cref="AlternatingBackground"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AlternatingBackgroundProperty = DependencyProperty.Register(
            "AlternatingBackground", typeof(Brush), typeof(CleanMyPCTreeListView),
            new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnAlternatingBackgroundChanged)));

		/// <summary>
		/// Identifies the <see cref="ItemContainerStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ItemContainerStyleProperty = DependencyProperty.Register(
            "ItemContainerStyle", typeof(Style), typeof(CleanMyPCTreeListView),
            new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnItemContainerStyleChanged)));

		/// <summary>
		/// Identifies the <see cref="ItemTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register(
            "ItemTemplate", typeof(DataTemplate), typeof(CleanMyPCTreeListView),
            new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnItemTemplateChanged)));


        /// <summary>
        /// Identifies the <see cref="ColumnsAutoResize"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnsAutoResizeProperty = DependencyProperty.Register(
            "ColumnsAutoResize", typeof(ListsHelper.ColumnsAutoResizeMode), typeof(CleanMyPCTreeListView),
            new UIPropertyMetadata(ListsHelper.ColumnsAutoResizeMode.None));

        /// <summary>
        /// Identifies the <see cref="StretchedColumnIndex"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StretchedColumnIndexProperty = DependencyProperty.Register(
            "StretchedColumnIndex", typeof(int), typeof(CleanMyPCTreeListView), new UIPropertyMetadata(1));

        /// <summary>
        /// Identifies the <see cref="ItemHeight"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemHeightProperty = DependencyProperty.Register(
            "ItemHeight", typeof(double), typeof(CleanMyPCTreeListView), new UIPropertyMetadata(32.0));
		/// <summary>
		/// Identifies the <see cref="SelectedItemHeight"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedItemHeightProperty = DependencyProperty.Register(
			"SelectedItemHeight", typeof(double), typeof(CleanMyPCTreeListView), new UIPropertyMetadata(32.0));

		/// <summary>
		/// Identifies the <see cref="IsScrolledToEnd"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsScrolledToEndProperty = DependencyProperty.Register(
            "IsScrolledToEnd", typeof(bool), typeof(CleanMyPCTreeListView), new UIPropertyMetadata(false));

        /// <summary>
        /// Gets or sets the items source.
        /// </summary>
        /// <value>The items source.</value>
        public IEnumerable ItemsSource
        {
            get
            {
                return (IEnumerable)this.GetValue(ItemsSourceProperty);
            }

            set
            {
                this.SetValue(ItemsSourceProperty, value);
            }
        }

        /// <summary>
        /// Assigned a new list by every OnItemsSourceChanged call, so its property-changed callback
        /// fires each time even when the contents are the same.
        /// </summary>
        public List<Common.ResultInfo> Items
        {
            get
            {
                return (List<Common.ResultInfo>)this.GetValue(ItemsProperty);
            }

            set
            {
                this.SetValue(ItemsProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the name of the child collection property.
        /// </summary>
        /// <value>The name of the child collection property.</value>
        public string ChildItemsPropertyName
        {
            get
            {
                return (string)this.GetValue(ChildItemsPropertyNameProperty);
            }

            set
            {
                this.SetValue(ChildItemsPropertyNameProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the columns.
        /// </summary>
        /// <value>The columns.</value>
		public GridViewColumnCollection Columns
		{
			get
			{
				return (GridViewColumnCollection)this.GetValue(ColumnsProperty);
			}
			set
			{
				this.SetValue(ColumnsProperty, value);
			}
		}

        /// <summary>
        /// Gets or sets the alternating background.
        /// </summary>
        /// <value>The alternating background.</value>
        public Brush AlternatingBackground
        {
            get
            {
                return (Brush)this.GetValue(AlternatingBackgroundProperty);
            }

            set
            {
                this.SetValue(AlternatingBackgroundProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the item container style.
        /// </summary>
        /// <value>The item container style.</value>
        public Style ItemContainerStyle
        {
            get
            {
                return (Style)this.GetValue(ItemContainerStyleProperty);
            }

            set
            {
                this.SetValue(ItemContainerStyleProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the item template.
        /// </summary>
        /// <value>The item template.</value>
        public DataTemplate ItemTemplate
        {
            get
            {
                return (DataTemplate)this.GetValue(ItemTemplateProperty);
            }

            set
            {
                this.SetValue(ItemTemplateProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the mode of the columns automatic resizing.
        /// </summary>
        /// <value>One of the <see cref="ListsHelper.ColumnsAutoResizeMode"/> enumeration values.</value>
        public ListsHelper.ColumnsAutoResizeMode ColumnsAutoResize
        {
            get
            {
                return (ListsHelper.ColumnsAutoResizeMode)this.GetValue(ColumnsAutoResizeProperty);
            }

            set
            {
                this.SetValue(ColumnsAutoResizeProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the index of the stretched column (used when the <see cref="ColumnsAutoResize"/> property is set to <see cref="ListsHelper.ColumnsAutoResizeMode.StretchOne"/>).
        /// </summary>
        /// <value>The zero-based index of the column that is automatically stretched to fit the control's size.</value>
        public int StretchedColumnIndex
        {
            get
            {
                return (int)this.GetValue(StretchedColumnIndexProperty);
            }

            set
            {
                this.SetValue(StretchedColumnIndexProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the height of an item container.
        /// </summary>
        /// <value>The height of an item container.</value>
        public double ItemHeight
        {
            get
            {
                return (double)this.GetValue(ItemHeightProperty);
            }

            set
            {
                this.SetValue(ItemHeightProperty, value);
            }
        }
		/// <summary>
		/// Used by GetItemHeight only for a single selected leaf row; both this and ItemHeight
		/// default to 32, so all rows are equally tall unless one of them is changed.
		/// </summary>
		public double SelectedItemHeight
		{
			get
			{
				return (double)this.GetValue(SelectedItemHeightProperty);
			}

			set
			{
				this.SetValue(SelectedItemHeightProperty, value);
			}
		}


		/// <summary>
		/// Gets a value indicating whether this instance is scrolled to end.
		/// </summary>
		/// <value><c>true</c> if this instance is scrolled to end; otherwise, <c>false</c>.</value>
		public bool IsScrolledToEnd
        {
            get
            {
                return (bool)this.GetValue(IsScrolledToEndProperty);
            }
            set
            {
                this.SetValue(IsScrolledToEndProperty, value);
            }
        }

        /// <summary>
        /// Called by <see cref="OnItemsSourceChanged"/> static method when the <see cref="CleanMyPCTreeListView.ItemsSource"/> dependency property changes.
        /// </summary>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        protected virtual void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            // The same reference arrives here when the observable source only raised
            // CollectionChanged; that path keeps cached containers, the selection and the scroll
            // position, while a different source discards all three.
            if (oldValue != newValue)
            {
                if (this.itemContainersStorageCache != null)
                {
                    for (int index = 0; index < this.itemContainersStorageCache.Count; index++)
                    {
                        // Detaches each cached container's bindings from the old data before the
                        // cache is dropped.
                        BindingOperations.ClearAllBindings(this.itemContainersStorageCache[index]);
                    }

                    this.itemContainersStorageCache.Clear();
                }

                this.itemContainersStorageCache = new List<CleanMyPCTreeListViewItem>();
                if (SelectedItems != null)
                {
                    SelectedItems.Clear();
                }
                // The field gets a fresh list object, so a reference to the previous list obtained
                // from this public field no longer receives selection updates.
                SelectedItems = new List<CleanMyPCTreeListViewItem>();

                if (this.svItemsScroller != null)
                {
                    this.svItemsScroller.ScrollToTop();
                }
            }

            // The flat list is rebuilt on both paths because GenerateViewableItems only appends to
            // it.
            if (this.itemContainersStorage != null)
            {
                this.itemContainersStorage.Clear();
            }

            this.itemContainersStorage = new List<CleanMyPCTreeListViewItem>();

            var rootItems = new List<Common.ResultInfo>();
            if (newValue != null)
            {
                // Every element is cast to Common.ResultInfo, so a source holding any other type
                // throws InvalidCastException here.
                foreach (var rootItem in newValue)
                {
                    rootItems.Add((Common.ResultInfo)rootItem);
                }
            }
            // A null source still produces an empty, non-null list, so the Items callback runs,
            // generates nothing and ShowItems empties the panel.
            Items = rootItems;
        }

        /// <summary>
        /// Handles the CollectionChanged event of the SelectedItems control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        void SelectedItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var count = SelectedItems.ToString();
        }

        /// <summary>
        /// Handles the CollectionChanged event of the updatableChildCollection control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        void updatableChildCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Re-runs the whole source handling with an unchanged reference, so rows are
            // regenerated from cached containers and expanded or selected state survives an added
            // or removed element.
            IEnumerable itemsSource = this.ItemsSource;
            this.OnItemsSourceChanged(itemsSource, itemsSource);
        }

        /// <summary>
        /// Called by <see cref="OnItemsChanged"/> static method when the <see cref="CleanMyPCTreeListView.Items"/> dependency property changes.
        /// </summary>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        protected virtual void OnItemsChanged(List<Common.ResultInfo> oldValue, List<Common.ResultInfo> newValue)
        {
            // During the callback this.Items already equals newValue, which the parameterless
            // GenerateViewableItems reads; a null value leaves the list as it was and only
            // refreshes the panel.
            if (newValue != null)
            {
                this.GenerateViewableItems();
            }

            // Does nothing until the template parts exist and the viewport has a height; the later
            // ScrollChanged for the viewport size then shows the rows.
            this.ShowItems();
        }

        /// <summary>
        /// Called when the <see cref="AlternatingBackground"/> dependency property changes.
        /// </summary>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        private void OnAlternatingBackgroundChanged(Brush oldValue, Brush newValue)
        {
            // Rebuilds the striped panel background so the new alternating brush appears at once.
            this.DrawBackground();
        }

        #region Static property changed handlers

        /// <summary>
        /// Called when the <see cref="CleanMyPCTreeListView.ItemsSourceProperty"/> dependency property has changed its value.
        /// </summary>
        /// <param name="sender">The dependency object on which the dependency property has changed.</param>
        /// <param name="e">Event arguments of dependency property changed event.</param>
        private static void OnItemsSourceChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            CleanMyPCTreeListView c = (CleanMyPCTreeListView)sender;
            IEnumerable newItemsSource = (IEnumerable)e.NewValue;
            IEnumerable oldItemsSource = (IEnumerable)e.OldValue;

            // Subscribes to the new source first, then unsubscribes from the old one; removal
            // works with a new delegate instance because delegates with the same target and method
            // compare equal.
            INotifyCollectionChanged observable = newItemsSource as INotifyCollectionChanged;
            if (observable != null)
            {
                observable.CollectionChanged += new NotifyCollectionChangedEventHandler(c.updatableChildCollection_CollectionChanged);
            }

            observable = oldItemsSource as INotifyCollectionChanged;
            if (observable != null)
            {
                observable.CollectionChanged -= new NotifyCollectionChangedEventHandler(c.updatableChildCollection_CollectionChanged);
            }

            // Hands off to the instance handler, which resets state and refills Items.
            c.OnItemsSourceChanged(oldItemsSource, newItemsSource);
        }

        /// <summary>
        /// Unpacks the old and new root lists and passes them to the instance handler.
        /// </summary>
        private static void OnItemsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            CleanMyPCTreeListView tree = (CleanMyPCTreeListView)sender;
            List<Common.ResultInfo> oldItems = (List<Common.ResultInfo>)e.OldValue;
            List<Common.ResultInfo> newItems = (List<Common.ResultInfo>)e.NewValue;
            tree.OnItemsChanged(oldItems, newItems);
        }

        /// <summary>
        /// Called when the <see cref="CleanMyPCTreeListView.ChildItemsPropertyNameProperty"/> dependency property has changed its value.
        /// </summary>
        /// <param name="sender">The dependency object on which the dependency property has changed.</param>
        /// <param name="e">Event arguments of dependency property changed event.</param>
        private static void OnChildItemsPropertyNameChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Called when the <see cref="CleanMyPCTreeListView.ColumnsProperty"/> dependency property has changed its value.
        /// </summary>
        /// <param name="sender">The dependency object on which the dependency property has changed.</param>
        /// <param name="e">Event arguments of dependency property changed event.</param>
        private static void OnColumnsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
        }

		/// <summary>
		/// Called when the <see cref="CleanMyPCTreeListView.AlternatingBackgroundProperty"/> dependency property has changed its value.
		/// </summary>
		/// <param name="sender">The dependency object on which the dependency property has changed.</param>
		/// <param name="e">Event arguments of dependency property changed event.</param>
		private static void OnAlternatingBackgroundChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            CleanMyPCTreeListView c = (CleanMyPCTreeListView)sender;
            Brush oldBrush = (Brush)e.OldValue;
            Brush newBrush = (Brush)e.NewValue;
            c.OnAlternatingBackgroundChanged(oldBrush, newBrush);
        }

        /// <summary>
        /// Called when the <see cref="CleanMyPCTreeListView.ItemContainerStyleProperty"/> dependency property has changed its value.
        /// </summary>
        /// <param name="sender">The dependency object on which the dependency property has changed.</param>
        /// <param name="e">Event arguments of dependency property changed event.</param>
        private static void OnItemContainerStyleChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Called when the <see cref="CleanMyPCTreeListView.ItemTemplateProperty"/> dependency property has changed its value.
        /// </summary>
        /// <param name="sender">The dependency object on which the dependency property has changed.</param>
        /// <param name="e">Event arguments of dependency property changed event.</param>
        private static void OnItemTemplateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
        }

        #endregion
        #region Overrides

        /// <summary>
        /// Applies the template and tries to locate the scroller and columns.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The template must supply a ScrollViewer named PART_svItemsScroller and a
            // GridViewHeaderRowPresenter named PART_gvhrpHeaderRow, since both are dereferenced
            // right after lookup; a missing panel part only makes ShowItems and DrawBackground do
            // nothing.
            base.OnApplyTemplate();

            svItemsScroller = this.Template.FindName("PART_svItemsScroller", this) as ScrollViewer;
            svItemsScroller.ScrollChanged += new ScrollChangedEventHandler(this.svItemsScroller_ScrollChanged);
            pItemsPanel = this.Template.FindName("PART_pItemsPanel", this) as Panel;

            // hidden items on top is always the first item
            if (pItemsPanel != null)
            {
                // The spacers are appended here and ShowItems later inserts rows between them,
                // relying on the first and last children being these two elements.
                int index0 = pItemsPanel.Children.Add(this.HiddenItemsOnTop);

                // hidden items on bottom is always the last item
                int index1 = pItemsPanel.Children.Add(this.HiddenItemsOnBottom);
            }

            gvhrpHeaderRow = this.Template.FindName("PART_gvhrpHeaderRow", this) as GridViewHeaderRowPresenter;
            // Loaded attaches the sort click handlers to each header and applies the initial sort;
            // Unloaded detaches those handlers.
            gvhrpHeaderRow.Loaded += gvhrpHeaderRow_Loaded;
            gvhrpHeaderRow.Unloaded += gvhrpHeaderRow_Unloaded;

            // Paints the row stripes now that the panel exists.
            DrawBackground();
        }

		#endregion

		#region Event Handlers

		/// <summary>
		/// Handles the ScrollChanged event of the svItemsScroller control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="ScrollChangedEventArgs"/> instance containing the event data.</param>
		private void svItemsScroller_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Tolerance of one device-independent pixel for the end-of-scroll tests, so fractional
            // offsets still count as being at the bottom.
            const double Epsilon = 1.0;

            // A changed viewport height or offset changes which rows fall in the realized band.
            if ((e.ViewportHeightChange != 0) || (e.VerticalChange != 0))
            {
                this.ShowItems();
            }

            // A width change lets the auto-resize mode refit the columns to the new viewport.
            if (e.ViewportWidthChange != 0)
            {
                this.UpdateColumnsSize();
            }

            // When there is nothing to scroll, the control is never reported as scrolled to the
            // end.
            if (this.svItemsScroller.ScrollableHeight < Epsilon)
            {
                if (this.IsScrolledToEnd)
                {
                    this.IsScrolledToEnd = false;
                }
            }
            else if (Math.Abs(e.ExtentHeightChange) < Epsilon)
            {
                // b is true when the offset is within one pixel of the bottom and there is real
                // scrollable content; for example ScrollableHeight 500 and VerticalOffset 499.5
                // give true.
                bool b = (Math.Abs(this.svItemsScroller.VerticalOffset - this.svItemsScroller.ScrollableHeight) < Epsilon)
                    && (Math.Abs(this.svItemsScroller.ScrollableHeight) > Epsilon);
                if (this.IsScrolledToEnd ^ b)
                {
                    // The flag is set only while scrolling down onto the bottom and cleared only
                    // while scrolling up away from it; any other change leaves it as it is.
                    if (((e.VerticalChange > 0) && b) || ((e.VerticalChange < 0) && !b))
                    {
                        this.IsScrolledToEnd = b;
                    }
                }
            }
        }

        /// <summary>
        /// Gates DoDeleteOrBlackList: while false, Delete, Back and direct calls raise nothing.
        /// </summary>
        public bool CanDeleteFromList { get; set; }
        public bool CanCheckUncheck { get; set; }
        
        public event EventHandler<DeleteEventArgs> DeleteItemsInvoked;
        /// <summary>
        /// Raised on Enter only when exactly one row is selected; the handler receives the control
        /// and can read SelectedItems.
        /// </summary>
        public event Action<CleanMyPCTreeListView> EnterItemInvoked;
		public event EventHandler<ItemMouseUpEventArgs> MouseRightUpItemInvoked;
		#endregion Event Handlers

        /// <summary>
        /// Number of rows in the flattened list, or 0 before the first ItemsSource has been
        /// processed.
        /// </summary>
        public int ItemContainersStorageCount
        {
            get
            {
                if (this.itemContainersStorage == null)
                {
                    return 0;
                }

                return this.itemContainersStorage.Count;
            }
        }

        /// <summary>
        /// Paints alternating row stripes without per-row backgrounds. A bitmap two pixels wide and
        /// two rows tall holds Background in its top row and AlternatingBackground in its bottom
        /// row, and is tiled as the panel background. With ItemHeight 32 the bitmap is 2 by 64 and
        /// repeats every 64 pixels. The stripe period comes from ItemHeight alone.
        /// </summary>
        protected virtual void DrawBackground()
        {
            if ((this.svItemsScroller == null) || (this.pItemsPanel == null))
            {
                return;
            }

            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext context = visual.RenderOpen())
            {
                context.DrawRectangle(
                    this.Background, null, new Rect(new Size(2, this.ItemHeight)));
                context.DrawRectangle(
                    this.AlternatingBackground, null, new Rect(new Point(0, this.ItemHeight), new Size(2, this.ItemHeight)));
            }

            // The height is truncated to whole pixels, so ItemHeight 32.5 gives a 65-pixel-tall
            // bitmap while the tile viewport stays 65 units tall.
            RenderTargetBitmap bitmap = new RenderTargetBitmap(
                2, (int)(2 * this.ItemHeight), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            // Freezing makes the rendered bitmap read-only, so the brush can use it without
            // tracking changes.
            if (bitmap.CanFreeze)
            {
                bitmap.Freeze();
            }

            ImageBrush brush = new ImageBrush(bitmap);
            brush.TileMode = TileMode.Tile;
            brush.Stretch = Stretch.Fill;
            // Absolute units make one tile exactly two rows tall in panel coordinates, independent
            // of the panel's size.
            brush.Viewport = new Rect(0, 0, 2, 2 * this.ItemHeight);
            brush.ViewportUnits = BrushMappingMode.Absolute;
            this.pItemsPanel.Background = brush;
        }



        /// <summary>
        /// Appends the flattened rows of Items to the storage list, which OnItemsSourceChanged must
        /// already have created and emptied.
        /// </summary>
        private void GenerateViewableItems()
        {
            var rootItems = this.Items;
            this.itemContainersStorage.AddRange(this.GenerateViewableItems(rootItems, null));
        }

        /// <summary>
        /// Lazily yields the containers for a collection and, depth first, for the children of each
        /// expanded item, so a parent always comes before its subtree. With roots A (expanded,
        /// children a1 and a2) and B, the order is A, a1, a2, B. Callers receive the enumeration
        /// through AddRange or InsertRange, which runs it to the end.
        /// </summary>
        private IEnumerable<CleanMyPCTreeListViewItem> GenerateViewableItems(IEnumerable itemsCollection, CleanMyPCTreeListViewItem parent)
        {

			// Anything that is not a sequence of Common.ResultInfo, null included, yields no rows.
			IEnumerable<Common.ResultInfo> specificNewItemsSource = itemsCollection as IEnumerable<Common.ResultInfo>;
            if (specificNewItemsSource == null)
            {
                yield break;
            }
            else
            {
                // Works on a copy, so sorting never reorders the caller's collection.
                List<Common.ResultInfo> resultInfos = new List<Common.ResultInfo>(specificNewItemsSource);


                // While a header sort is active, siblings are ordered by CompareItems, so rows
                // generated later by expansion or refresh match the sorted column.
                bool sort = !string.IsNullOrEmpty(_sortExpression);
                if (sort)
                {
                    resultInfos.Sort(CompareItems);
                }

                foreach (Common.ResultInfo item in resultInfos)
                {
					// Reuses the container already made for this exact data object, keeping its
					// state and its cached child collection.
					CleanMyPCTreeListViewItem tlvi = this.itemContainersStorageCache.Find(
						    tlvi1 => tlvi1.DataItem == item);

					CleanMyPCTreeListViewItem childs = tlvi;
					IEnumerable childItemsCollection;
					if (childs == null)
					{
						// Reflection reads the child collection named by ChildItemsPropertyName
						// from the item's runtime type; that name must match a readable property
						// on every item, or the lookup gives null and the next call throws.
						Type srcType = item.GetType();
						PropertyInfo propInfo = srcType.GetProperty(this.ChildItemsPropertyName);
						object propValue = propInfo.GetValue(item, null);
						childItemsCollection = propValue as IEnumerable;

						// The child count (the collection's Count) makes HasItems, which shows the expander.
						CleanMyPCTreeListViewItem newTlvi = new CleanMyPCTreeListViewItem(
								item,
								ChildItemsPropertyName,
								new Binding("Count") { Source = childItemsCollection },
								this);
						// The parent link is what GetChildTreeViewItemsFromParent and
						// GetParentOnLevel follow; roots get null.
						newTlvi.ParentItem = parent;
						childs = newTlvi;
						// Caching here lets later regeneration and re-sorting find this container
						// again for the same data object.
						this.itemContainersStorageCache.Add(childs);
					}
					else
					{
						// A reused container supplies its own ItemsSource as the child collection
						// instead of reflecting on the item again.
						childItemsCollection = childs.ItemsSource;
					}

					// The parent is yielded before its children so the flat list matches the
					// on-screen preorder.
					yield return childs;

					// Expansion is read from the data item, so children appear on regeneration
					// whenever the data says the item is expanded.
					if (item.IsExpanded)
					{
						// The recursive call passes the container as parent, so each descendant
						// gets its ParentItem link.
						using (IEnumerator<CleanMyPCTreeListViewItem> itemsFromChildCol = GenerateViewableItems(childItemsCollection, childs).GetEnumerator())
						{
							while (itemsFromChildCol.MoveNext())
							{
								CleanMyPCTreeListViewItem childItem = itemsFromChildCol.Current;
								yield return childItem;
							}
						}
					}
                }
            }
        }

        /// <summary>
        /// This method handles the item container visualization process, renders only items within visible area
        /// and creates placeholders for invisible items to make the scroller be able to compute its scrollable area.
        /// </summary>
        private void ShowItems()
        {
            // The viewport height is zero before the first layout, and nothing can be realized
            // until the template parts and the storage list exist.
            if ((this.svItemsScroller == null) ||
                (this.pItemsPanel == null) ||
                (this.svItemsScroller.ViewportHeight == 0) ||
                (this.itemContainersStorage == null))
            {
                return;
            }

            // Sums every row's height, so a single selected leaf row taller than the rest shifts
            // all offsets below it.
            double totalItemsHeight = this.ComputeItemsHeight();

            // Each spacer covers the whole rows outside the viewport minus a three-row buffer,
            // clamped at zero. With ItemHeight 32, offset 320, viewport 400 and total 3200: top is
            // (10 - 3) * 32 = 224 and bottom is (floor(77.5) - 3) * 32 = 2368, leaving the band
            // from 224 to 832 to realize.
            double heightOfItemsOnTop = Math.Max((Math.Floor(this.svItemsScroller.VerticalOffset / this.ItemHeight) - 3) * this.ItemHeight, 0);
            double heightOfItemsOnBottom = Math.Max((Math.Floor((totalItemsHeight - this.svItemsScroller.VerticalOffset - this.svItemsScroller.ViewportHeight) / this.ItemHeight) - 3) * this.ItemHeight, 0);
            this.HiddenItemsOnTop.Height = heightOfItemsOnTop;
            this.HiddenItemsOnBottom.Height = heightOfItemsOnBottom;

            // Selects the rows whose cumulative heights fall inside that band.
            List<CleanMyPCTreeListViewItem> visibleItemsToAdd = this.GetVisibleItems(heightOfItemsOnTop, totalItemsHeight - heightOfItemsOnBottom);

            // Indices into visibleItemsToAdd (vis*) and into the panel children (panel*); -1 means
            // no overlap with the rows already shown has been found.
            int visItemsMiddleIndex = -1;
            int visItemsMiddleChildrenIndex = -1;
            int visItemsStart = -1;
            int visItemsEnd = -1;
            int panelItemsStart = -1;
            int panelItemsEnd = -1;

            // Reusing rows is only tried when both the new set and the panel contain rows; a panel
            // with just the two spacers goes straight to the full rebuild.
            if ((visibleItemsToAdd.Count > 0) && (this.pItemsPanel.Children.Count > 2))
            {
                // The anchor is taken from the middle of the longer sequence and searched for in
                // the other: the new list's middle row when it is at least as long as the current
                // rows, otherwise the panel's middle child.
                if (visibleItemsToAdd.Count >= this.pItemsPanel.Children.Count - 2)
                {
                    visItemsMiddleIndex = visibleItemsToAdd.Count / 2;
                    visItemsMiddleChildrenIndex = this.pItemsPanel.Children.IndexOf(visibleItemsToAdd[visItemsMiddleIndex]);
                    if (visItemsMiddleChildrenIndex >= 0)
                    {
                        visItemsStart = visItemsMiddleIndex - 1;
                        panelItemsStart = visItemsMiddleChildrenIndex - 1;
                        // Walks upward while both sequences hold the same rows in the same order,
                        // stopping at panel index 1 so the top spacer is never compared.
                        while ((panelItemsStart >= 1) && (visItemsStart >= 0))
                        {
                            if (visibleItemsToAdd[visItemsStart] != this.pItemsPanel.Children[panelItemsStart])
                            {
                                break;
                            }

                            --visItemsStart;
                            --panelItemsStart;
                        }

                        // The loop stops one step past the last match, so this steps back to the
                        // first matching pair.
                        ++visItemsStart;
                        ++panelItemsStart;
                        visItemsEnd = visItemsMiddleIndex + 1;
                        panelItemsEnd = visItemsMiddleChildrenIndex + 1;
                        // Walks downward the same way, stopping before the last child, the bottom
                        // spacer.
                        while ((panelItemsEnd < this.pItemsPanel.Children.Count - 1) && (visItemsEnd < visibleItemsToAdd.Count))
                        {
                            if (visibleItemsToAdd[visItemsEnd] != this.pItemsPanel.Children[panelItemsEnd])
                            {
                                break;
                            }

                            ++visItemsEnd;
                            ++panelItemsEnd;
                        }

                        // Steps back from the first mismatch to the last matching pair, so
                        // visItemsStart..visItemsEnd and panelItemsStart..panelItemsEnd describe
                        // the same shared run.
                        --visItemsEnd;
                        --panelItemsEnd;
                    }

                    // we need some free space before adding item controls
                    if ((visItemsEnd - visItemsStart) <= 1)
                    {
                        visItemsMiddleIndex = -1;
                    }
                }
                else
                {
                    visItemsMiddleIndex = (this.pItemsPanel.Children.Count - 2) / 2;
                    // The panel child may be a non-row element, in which case the cast gives null,
                    // IndexOf returns -1 and no reuse happens.
                    visItemsMiddleChildrenIndex = visibleItemsToAdd.IndexOf(this.pItemsPanel.Children[visItemsMiddleIndex] as CleanMyPCTreeListViewItem);
                    if (visItemsMiddleChildrenIndex >= 0)
                    {
                        visItemsStart = visItemsMiddleChildrenIndex - 1;
                        panelItemsStart = visItemsMiddleIndex - 1;
                        while ((panelItemsStart >= 1) && (visItemsStart >= 0))
                        {
                            if (visibleItemsToAdd[visItemsStart] != this.pItemsPanel.Children[panelItemsStart])
                            {
                                break;
                            }

                            --visItemsStart;
                            --panelItemsStart;
                        }

                        ++visItemsStart;
                        ++panelItemsStart;
                        visItemsEnd = visItemsMiddleChildrenIndex + 1;
                        panelItemsEnd = visItemsMiddleIndex + 1;
                        while ((panelItemsEnd < this.pItemsPanel.Children.Count - 1) && (visItemsEnd < visibleItemsToAdd.Count))
                        {
                            if (visibleItemsToAdd[visItemsEnd] != this.pItemsPanel.Children[panelItemsEnd])
                            {
                                break;
                            }

                            ++visItemsEnd;
                            ++panelItemsEnd;
                        }

                        --visItemsEnd;
                        --panelItemsEnd;
                    }

                    // we need some free space before inserting item controls
                    if ((visItemsEnd - visItemsStart) <= 1)
                    {
                        visItemsMiddleIndex = -1;
                    }
                }
            }

            // Patches the panel instead of rebuilding it: rows outside the shared run are removed,
            // and the missing rows are inserted before and after it.
            if ((visItemsMiddleIndex >= 0) && (visItemsMiddleChildrenIndex >= 0))
            {
                // we have overlapping of currently displayed items and the new ones to be displayed

                int pcCount0 = this.pItemsPanel.Children.Count - 1;

                // remove item container controls that won't be displayed now
                if (panelItemsStart > 1)
                {
                    // Drops the rows before the shared run, keeping the top spacer at index 0.
                    this.pItemsPanel.Children.RemoveRange(1, panelItemsStart - 1);
                }

                int pcCount = this.pItemsPanel.Children.Count - 1;
                // Shifts the run's end index by the number of rows just removed. With rows at 1 to
                // 10 and a run at 4 to 8, three rows go, the spacer index falls from 11 to 8 and
                // panelItemsEnd becomes 5.
                panelItemsEnd += pcCount - pcCount0;

                if (panelItemsEnd < (this.pItemsPanel.Children.Count - 2))
                {
                    // Drops the rows after the shared run, up to but not including the bottom
                    // spacer.
                    this.pItemsPanel.Children.RemoveRange(panelItemsEnd + 1, this.pItemsPanel.Children.Count - panelItemsEnd - 2);
                }

                // insert item container controls with higher indices, so the indices of the displayed ones won't change
                for (int j = 0; j < visItemsStart; j++)
                {
                    // New rows that come before the run go in at indices 1 to visItemsStart, ahead
                    // of the kept rows.
                    this.pItemsPanel.Children.Insert(j + 1, visibleItemsToAdd[j]);
                }

                // pcCount now points at the bottom spacer, so each insertion lands after the
                // previous one and just before the spacer.
                pcCount = this.pItemsPanel.Children.Count - 1;

                for (int j = 0, iVis = visItemsEnd + 1; iVis < visibleItemsToAdd.Count; j++, iVis++)
                {
                    this.pItemsPanel.Children.Insert(j + pcCount, visibleItemsToAdd[iVis]);
                }
            }
            else
            {
                // Full rebuild: every row between the two spacers is removed and the new rows are
                // inserted in order after the top spacer.
                this.pItemsPanel.Children.RemoveRange(1, this.pItemsPanel.Children.Count - 2);
                for (int i = 0; i < visibleItemsToAdd.Count; i++)
                {
                    this.pItemsPanel.Children.Insert(i + 1, visibleItemsToAdd[i]);
                }
            }
        }

        /// <summary>
        /// Gets the visible items.
        /// </summary>
        /// <param name="topSpaceHeight">Height of the top space.</param>
        /// <param name="topSpaceAndVisibleSpaceHeight">Height of the top space and visible space.</param>
        /// <returns>List of visible items.</returns>
        private List<CleanMyPCTreeListViewItem> GetVisibleItems(double topSpaceHeight, double topSpaceAndVisibleSpaceHeight)
        {
            // The first loop skips rows until their summed height reaches the top spacer's height,
            // so a row straddling that boundary is skipped too. With 32-pixel rows and a top of
            // 224, rows 0 to 6 are skipped.
            double elementsHeight = 0;
            int i = 0;
            for (; (i < this.itemContainersStorage.Count) && (elementsHeight < topSpaceHeight); i++)
            {
                elementsHeight += this.GetItemHeight(this.itemContainersStorage[i]);
            }

            // The capacity is only a size hint; the list grows as needed.
            List<CleanMyPCTreeListViewItem> ret = new List<CleanMyPCTreeListViewItem>((int)(topSpaceAndVisibleSpaceHeight / this.ItemHeight));
            // Adds rows until the summed height reaches the band's lower edge; continuing the
            // example with a lower edge of 832, rows 7 to 25 (19 rows) are returned.
            for (; (i < this.itemContainersStorage.Count) && (elementsHeight < topSpaceAndVisibleSpaceHeight); i++)
            {
                elementsHeight += this.GetItemHeight(this.itemContainersStorage[i]);
                ret.Add(this.itemContainersStorage[i]);
            }

            return ret;
        }

        /// <summary>
        /// Computes the height of all items
        /// </summary>
        /// <returns>Height of all items</returns>
        private double ComputeItemsHeight()
        {
            // Recomputed from every row on each call, so the cost grows with the number of listed
            // rows.
            return this.ComputeFirstNItemsHeight(this.itemContainersStorage.Count);
        }

        /// <summary>
        /// Computes the total height of the first N items
        /// </summary>
        /// <param name="n">Number of first items to compute the height for</param>
        /// <returns>Total height of the first N items</returns>
        private double ComputeFirstNItemsHeight(int n)
        {
            double retVal = 0;
            // n is clamped to the list length, and a negative n gives 0.
            for (int i = 0; (i < n) && (i < this.itemContainersStorage.Count); i++)
            {
                retVal += this.GetItemHeight(this.itemContainersStorage[i]);
            }
            return retVal;
        }

        private double GetItemHeight(CleanMyPCTreeListViewItem item)
        {
            // The taller SelectedItemHeight applies only to a selected row that is not part of a
            // multiple selection, has no children and whose IsNameAndPathToFolderEqual is false;
            // every other row uses ItemHeight.
            return (item.IsSelected && !item.IsMultiSelected && !item.HasItems && !item.IsNameAndPathToFolderEqual) ? this.SelectedItemHeight : this.ItemHeight;
        }

        /// <summary>
        /// This method is invoked when any <see cref="TreeViewItem.IsExpanded"/> subitem is changed in any way.
        /// </summary>
        /// <param name="item">The Item</param>
        /// <param name="oldValue">The old value of the item's changed expanded state.</param>
        /// <param name="newValue">The new value of the item's changed expanded state.</param>
        public virtual void OnChildIsExpandedChanged(
            CleanMyPCTreeListViewItem item,
            bool oldValue,
            bool newValue)
        {
            // Expansion changes before the template exists are not reflected in the flat list.
            if ((this.svItemsScroller == null) || (this.pItemsPanel == null))
            {
                return;
            }


            // A row that is not listed, for example one under a collapsed ancestor, is ignored.
            int itemIndex = (null == item) ? -1 : this.itemContainersStorage.IndexOf(item);

            if (itemIndex < 0)
            {
                return;
            }

            if (newValue)
            {
                // expanded

                this.itemContainersStorage.InsertRange(itemIndex + 1, this.GenerateViewableItems(item.ItemsSource, item));

            }
            else
            {
                // collapsed

                foreach (CleanMyPCTreeListViewItem tlvi in this.GetChildTreeViewItemsFromParent(item, true))
                {
                    tlvi.IsSelected = false;
                    bool b = this.itemContainersStorage.Remove(tlvi);
                }
            }

            // The spacer heights and realized rows are recomputed from the changed list.
            this.ShowItems();
        }

        /// <summary>
        /// Gets the child tlvi's for a given parent item.
        /// </summary>
        /// <param name="parent">The parent item.</param>
        /// <param name="withSubChildren">true to also get children of children recursively, false to just get first degree children</param>
        /// <returns>the child items</returns>
        private List<CleanMyPCTreeListViewItem> GetChildTreeViewItemsFromParent(CleanMyPCTreeListViewItem parent, bool withSubChildren)
        {
            // Searches the flat list by ParentItem reference, so only listed rows are found. With
            // recursion, all direct children come first and deeper descendants are appended after
            // them, so the result is not in display order.
            List<CleanMyPCTreeListViewItem> retval = this.itemContainersStorage.FindAll(
                delegate(CleanMyPCTreeListViewItem tvli)
                {
                    return ((tvli.ParentItem == parent));
                });

            if (withSubChildren)
            {
                List<CleanMyPCTreeListViewItem> subChildren = new List<CleanMyPCTreeListViewItem>();
                foreach (CleanMyPCTreeListViewItem child in retval)
                {
                    subChildren.AddRange(GetChildTreeViewItemsFromParent(child, true));
                }
                retval.AddRange(subChildren);
            }

            return retval;

        }
        /// <summary>
        /// Get the tlvi for the parent of given level
        /// </summary>
        /// <param name="child">The child.</param>
        /// <param name="parentLevel">Level of parent requested</param>
        /// <returns>The tlvi for the parent requested or null if none is applicable.</returns>
        private CleanMyPCTreeListViewItem GetParentOnLevel(CleanMyPCTreeListViewItem child, int parentLevel)
        {
            // Returns null for a root, for a requested level deeper than the child's level, and
            // for a negative level; asking for the child's own level returns the child itself.
            if (child.Level == 0 || (parentLevel > child.Level) || (parentLevel < 0))
            {
                return null;
            }

            CleanMyPCTreeListViewItem parent = child;

            // Follows ParentItem links upward until the level is reached. A level-3 row asked for
            // level 1 steps through its level-2 parent to the level-1 ancestor.
            for (; (parent.Level > parentLevel) && (parent.Level > 0); parent = parent.ParentItem)
            {
            }

            return parent;

        }
        /// <summary>
        /// This method is invoked when any <see cref="ItemsControl.ItemsSource"/> subitem is changed in any way.
        /// </summary>
        /// <param name="item">The Item</param>
        /// <param name="oldValue">The old value of the item's items source.</param>
        /// <param name="newValue">The new value of the item's items source.</param>
        public virtual void OnChildItemsSourceChanged(CleanMyPCTreeListViewItem item, IEnumerable oldValue, IEnumerable newValue)
        {
            // Only a listed, expanded row needs its descendants swapped; a collapsed row picks up
            // the new children when it is next expanded.
            int itemIndex = this.itemContainersStorage.IndexOf(item);

            if ((itemIndex < 0) || !item.IsExpanded)
            {
                return;
            }

            // remove all child item in the item container storage
            foreach (CleanMyPCTreeListViewItem tlvi in this.GetChildTreeViewItemsFromParent(item, true))
            {
                bool b = this.itemContainersStorage.Remove(tlvi);
            }

            // insert new child items into the item container storage
            this.itemContainersStorage.InsertRange(itemIndex + 1, this.GenerateViewableItems(item.ItemsSource, item));

            this.ShowItems();
        }

        /// <summary>
        /// Invoked when an unhandled <seealso cref="E:System.Windows.Input.Keyboard.GotFocus"/> attached event reaches an element in its route that is derived from this class. 
        /// Implement this method to add class handling for this event.
        /// </summary>
        /// <param name="e">The <see cref="T:System.Windows.RoutedEventArgs"/> that contains the event data.</param>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            // Focusing the control with nothing selected selects the first listed row, so arrow
            // keys have an anchor.
            if (SelectedItems.Count == 0)
            {
                if (itemContainersStorage.Count > 0)
                {
                    itemContainersStorage[0].IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Invoked before an unhandled <seealso cref="System.Windows.Input.Key.KeyDown"/> event reaches an element in its route that is derived from this class. Implement this method to add class handling for this event.
        /// </summary>
        /// <param name="e">The <see cref="T:System.Windows.Input.KeyEventArgs"/> that contains the event data.</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Handled in the preview phase so the keys act on the whole list before the focused
            // row container sees them.
            base.OnPreviewKeyDown(e);
            bool ctrl = ((e.KeyboardDevice.Modifiers & ModifierKeys.Control) != 0);
			bool shift = ((e.KeyboardDevice.Modifiers & ModifierKeys.Shift) != 0);

			switch (e.Key)
            {
                // Back and Delete raise the delete request with justDelete true and leave the key
                // unhandled.
                case Key.Back:
                case Key.Delete:
                    this.DoDeleteOrBlackList(true);
                    return;

				case Key.Down:
                    {
                        bool DeselectPreviousItem = true;
                        CleanMyPCTreeListViewItem lastSelectedItem = null;
						// With Shift the most recently selected row is the anchor and stays
						// selected, so the range grows downward.
						if (shift)
						{
							DeselectPreviousItem = false;
							if (SelectedItems.Count > 0)
							{
								lastSelectedItem = SelectedItems[SelectedItems.Count - 1];
							}
						}
                        else
                        {
                            if (SelectedItems.Count > 1)
                            {
                                // Without Shift a multiple selection is collapsed to the lowest
                                // selected row in list order; if that leaves exactly one entry in
                                // SelectedItems, that row becomes the anchor.
                                List<CleanMyPCTreeListViewItem> allOtherItems = this.itemContainersStorage.FindAll((tlvi0) => tlvi0.IsSelected);
                                for (int i1 = 0; i1 < allOtherItems.Count - 1; i1++)
                                {
                                    allOtherItems[i1].IsSelected = false;
                                }
                            }
                            if (SelectedItems.Count == 1)
                            {
                                lastSelectedItem = SelectedItems[0];
                            }
                        }
                        if (lastSelectedItem != null)
                        {
                            int index = this.itemContainersStorage.IndexOf(lastSelectedItem);
                            // The row after the anchor is selected if it is not already. Under
                            // Shift, when it is selected and the anchor comes right after it in
                            // SelectedItems, the anchor is dropped instead, shrinking a range that
                            // was grown upward. Example: SelectedItems [5, 4] and Shift+Down from
                            // 4 deselects 4 and leaves 5.
                            if (index < (this.itemContainersStorage.Count - 1))
                            {
                                CleanMyPCTreeListViewItem nextItemToSelect = this.itemContainersStorage[index + 1];
                                int selIndex = SelectedItems.IndexOf(nextItemToSelect);
                                if (selIndex < 0)
                                {
                                    nextItemToSelect.IsSelected = true;
                                }
                                else if (shift)
                                {
                                    int selIndex0 = SelectedItems.IndexOf(lastSelectedItem);
                                    if ((selIndex0 >= 0) && (selIndex0 == (selIndex + 1)))   // deselect last
                                    {
                                        lastSelectedItem.IsSelected = false;
                                    }
                                }
                                // Without Shift the previous row is deselected, so the single
                                // selection moves down one row.
                                if (DeselectPreviousItem)
                                {
                                    lastSelectedItem.IsSelected = false;
                                }
                                this.MakeVisible(nextItemToSelect);
                            }
                            else
                            {
                                // On the last row the anchor is only scrolled into view.
                                this.MakeVisible(lastSelectedItem);
                            }
                            // The key is marked handled only when there was an anchor; otherwise
                            // the default handling continues.
                            e.Handled = true;
                        }
                        return;
                    }
                case Key.Up:
                    {
                        bool DeselectPreviousItem = true;
                        CleanMyPCTreeListViewItem firstSelectedItem = null;
						// With Shift the anchor is the most recently selected row, as for Down.
						if (shift)
						{
							DeselectPreviousItem = false;
							if (SelectedItems.Count > 0)
							{
								firstSelectedItem = SelectedItems[SelectedItems.Count - 1];
							}
						}
                        else if (SelectedItems.Count > 1)
                        {
                            // Without Shift a multiple selection is collapsed to the topmost
                            // selected row in list order, the opposite end from Down.
                            List<CleanMyPCTreeListViewItem> allOtherItems = this.itemContainersStorage.FindAll((tlvi0) => tlvi0.IsSelected);
                            for (int i1 = 1; i1 < allOtherItems.Count; i1++)
                            {
                                allOtherItems[i1].IsSelected = false;
                            }
                        }
                        // Also runs after the Shift branch: a single selected row is the anchor in
                        // every case.
                        if (SelectedItems.Count == 1)
                        {
                            firstSelectedItem = SelectedItems[0];
                        }
                        if (firstSelectedItem != null)
                        {
                            int index = this.itemContainersStorage.IndexOf(firstSelectedItem);
                            if (index > 0)
                            {
                                CleanMyPCTreeListViewItem nextItemToSelect = this.itemContainersStorage[index - 1];
                                int selIndex = SelectedItems.IndexOf(nextItemToSelect);
                                // Tests the row's own IsSelected instead of SelectedItems
                                // membership, then applies the same shrink rule as Down when Shift
                                // is held and the row is already selected.
                                if (nextItemToSelect.IsSelected == false)
                                {
                                    nextItemToSelect.IsSelected = true;
                                }
                                else if (shift)
                                {
                                    int selIndex0 = SelectedItems.IndexOf(firstSelectedItem);
                                    if ((selIndex0 >= 0) && (selIndex0 == (selIndex + 1)))
                                    {
                                        firstSelectedItem.IsSelected = false;
                                    }
                                }
                                if (DeselectPreviousItem)
                                {
                                    firstSelectedItem.IsSelected = false;
                                }
                                this.MakeVisible(nextItemToSelect);
                            }
                            else
                            {
                                this.MakeVisible(firstSelectedItem);
                            }
                            e.Handled = true;
                        }
                        return;
                    }
                case Key.Left:
                    {
                        // Sorted by ascending level and walked from the end, so deeper rows are
                        // collapsed before their ancestors.
                        List<CleanMyPCTreeListViewItem> allOtherItems = this.GetListViewItemContaiers(true);
                        // make shure that deeper childs are collapsed first
                        allOtherItems.Sort((itemFromTree1, itemFromTree2) => { return itemFromTree1.Level - itemFromTree2.Level; });
                        bool anyExpanded = false;
                        for (int i = allOtherItems.Count - 1; i >= 0; i--)
                        {
                            CleanMyPCTreeListViewItem itm = allOtherItems[i];
                            if (itm.IsExpanded)
                            {
                                anyExpanded = true;
                            }
                            itm.IsExpanded = false;
                        }
                        // When nothing was expanded, Left moves the selection to a parent instead.
                        // The target level is one above the shallowest selected row, looked up
                        // from the anchor. With selected rows at levels 2 and 3 and the anchor at
                        // 3, the anchor's level-1 ancestor becomes the only selection; if that
                        // lookup fails, the anchor's direct parent is tried.
                        if (anyExpanded == false)
                        {
                            if (allOtherItems.Count > 0)
                            {
                                int selected0 = allOtherItems[0].Level;
                                // we can't collapse, so select the parent immidiate
                                if (selected0 > 0)
                                {
                                    CleanMyPCTreeListViewItem lastSelectedItem = SelectedItems[SelectedItems.Count - 1];
                                    CleanMyPCTreeListViewItem parent = GetParentOnLevel(lastSelectedItem, selected0 - 1);
                                    if (parent != null)
                                    {
                                        this.SelectNone();
                                        parent.IsSelected = true;
                                        MakeVisible(parent);
                                    }
                                    else
                                    {
                                        parent = GetParentOnLevel(lastSelectedItem, lastSelectedItem.Level - 1);
                                        if (parent != null)
                                        {
                                            this.SelectNone();
                                            parent.IsSelected = true;
                                            MakeVisible(parent);
                                        }
                                    }
                                }
                            }
                        }
                        e.Handled = true;
                        return;
                    }
                case Key.Right:
                    {
                        // Expanding each selected row with children inserts its descendants
                        // through OnChildIsExpandedChanged.
                        foreach (CleanMyPCTreeListViewItem tvli in SelectedItems)
                        {
                            if (tvli.HasItems)
                            {
                                tvli.IsExpanded = true;
                            }
                        }
                        e.Handled = true;
                        return;
                    }
                case Key.A:
                    // Ctrl+A selects every listed row; the key is not marked handled.
                    if (ctrl)
                    {
                        this.SelectAll();
                    }
                    return;

                case Key.Space:
                    {
                        // Space does nothing while toggling is turned off or a selected item's
                        // data has a Count of 0, yet the key is still marked handled.
                        bool anySelectedItemDiabled = this.IsAnySelectedItemDisabled();
                        if (this.CanCheckUncheck && !anySelectedItemDiabled)
                        {
                            List<CleanMyPCTreeListViewItem> allOtherItems = this.GetListViewItemContaiers(true);
                            allOtherItems.Sort((itemFromTree1, itemFromTree2) => { return itemFromTree1.Level - itemFromTree2.Level; });
                            List<Common.ResultInfo> resultInfos = new List<Common.ResultInfo>();
                            int countFalse = 0;
                            for (int i = allOtherItems.Count - 1; i >= 0; i--)
                            {
                                Common.ResultInfo itm = allOtherItems[i].DataItem;
                                resultInfos.Add(itm);
                                // countFalse counts the selected items whose Delete flag is not
                                // false.
                                if (itm.Delete != false)
                                {
                                    countFalse++;
                                }
                            }
                            // All selected items are cleared when all of them, or some but fewer
                            // than half, are set; otherwise all are set. With 4 selected: 1 set
                            // clears all, 2 or 3 set sets all, 0 set sets all, 4 set clears all.
                            bool checkAll = !((countFalse > 0 && countFalse < (resultInfos.Count - countFalse)) || countFalse == resultInfos.Count);
                            for (int i = 0; i < resultInfos.Count; i++)
                            {
                                resultInfos[i].Delete = checkAll;
                            }
                        }
                        e.Handled = true;
                        return;
                    }
				case Key.Enter:
					// Enter raises the event only for a single selection and is not marked
					// handled.
					if (this.SelectedItems.Count == 1)
					{
						if (this.EnterItemInvoked != null)
						{
							this.EnterItemInvoked(this);
						}
					}
					return;
			}
        }

        /// <summary>
        /// Determines whether any selected item is disabled.
        /// </summary>
        public bool IsAnySelectedItemDisabled()
        {
            bool anySelectedItemDiabled = false;
            foreach (CleanMyPCTreeListViewItem tvli in this.SelectedItems)
            {
                // A selected item whose data Count is 0 counts as disabled, which blocks Space
                // toggling.
                if (tvli.DataItem.Count == 0)
                {
                    anySelectedItemDiabled = true;
                }
            }
            return anySelectedItemDiabled;
        }


        /// <summary>
        /// This method delivers means to make sure that an item is visible. 
        /// All its ancestors are expanded and/or the scrollbar won't hide the item.
        /// </summary>
        /// <param name="item">The item that will have to be visible.</param>
        public void MakeVisible(CleanMyPCTreeListViewItem item)
        {
            // A row not in the panel has no layout position, so its offset is computed by summing
            // the heights of the rows before it. With 32-pixel rows, index 50, offset 0 and a
            // 400-pixel viewport, the row starts at 1600 and lies below, so the scroller moves to
            // 1600 + 32 - 400 = 1232 and shows it at the bottom edge.
            if (this.IsItemVrtualized(item))
            {

                int itemPosition = this.itemContainersStorage.IndexOf(item);

                double itemOffset = this.ComputeFirstNItemsHeight(itemPosition);
                double itemHeight = this.GetItemHeight(item);

                if (itemOffset > (this.svItemsScroller.VerticalOffset + this.svItemsScroller.ViewportHeight))
                {
                    // item position is below current visible area
                    this.svItemsScroller.ScrollToVerticalOffset(itemOffset + itemHeight - this.svItemsScroller.ViewportHeight);
                }
                else if ((itemOffset + itemHeight) < this.svItemsScroller.VerticalOffset)
                {
                    // item position is above current visible area
                    this.svItemsScroller.ScrollToVerticalOffset(itemOffset);
                }
            }

            // BringIntoView also handles a row already in the panel that is only partly shown.
            item.BringIntoView();
        }
        public void DoDeleteOrBlackList(bool justDelete)
        {
            // Raises nothing unless deleting is enabled and a subscriber exists; the handler works
            // out what to delete from SelectedItems.
            if (this.CanDeleteFromList)
            {
                if (this.DeleteItemsInvoked != null)
                {
                    this.DeleteItemsInvoked(this, new DeleteEventArgs(justDelete));
                }
            }
        }

        public void SelectAll()
        {
            // Iterates a copy of the flat list, so selection callbacks cannot disturb the loop;
            // collapsed descendants are not listed and stay unselected.
            List<CleanMyPCTreeListViewItem> allOtherItems = this.GetListViewItemContaiers(false);
            for (int i1 = 0; i1 < allOtherItems.Count; i1++)
            {
                if (allOtherItems[i1].IsSelected == false)
                {
                    allOtherItems[i1].IsSelected = true;
                }
            }
        }
        public void SelectNone()
        {
            // Only rows whose state differs are changed, so no needless selection callbacks run.
            List<CleanMyPCTreeListViewItem> allOtherItems = this.GetListViewItemContaiers(false);
            for (int i1 = 0; i1 < allOtherItems.Count; i1++)
            {
                if (allOtherItems[i1].IsSelected)
                {
                    allOtherItems[i1].IsSelected = false;
                }
            }
        }
        /// <summary>
        /// Gets the list view item containers.
        /// </summary>
        /// <param name="withIgnoringSelectedItems">if set to <c>true</c> (the default), only the selected containers.</param>
        public List<CleanMyPCTreeListViewItem> GetListViewItemContaiers(bool withIgnoringSelectedItems = true)
        {
            // True returns the selected rows in list order, not selection order; false returns a
            // copy of every listed row.
            if (withIgnoringSelectedItems)
            {
                return this.itemContainersStorage.FindAll((tlvi) => tlvi.IsSelected);
            }
            return new List<CleanMyPCTreeListViewItem>(this.itemContainersStorage);
        }


        /// <summary>
        /// Gets the container from item.
        /// </summary>
        /// <param name="dataItem">The data item.</param>
        /// <returns>the item container for the dataItem</returns>
        public CleanMyPCTreeListViewItem GetContainerFromItem(Common.ResultInfo dataItem)
        {
            // Matches with the data item's Equals and searches only listed rows, so an item under
            // a collapsed parent returns null.
            return this.itemContainersStorage.Find((tlvi) => dataItem.Equals(tlvi.DataItem));
        }

        /// <summary>
        /// Determines whether the item is vrtualized.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        ///   <c>true</c> if the item is vrtualized; otherwise, <c>false</c>.
        /// </returns>
        public bool IsItemVrtualized(CleanMyPCTreeListViewItem item)
        {
            // A row counts as virtualized whenever it is not a panel child, and every row does
            // before the template is applied.
            if (pItemsPanel == null)
            {
                return true;
            }
            return !this.pItemsPanel.Children.Contains(item);
        }

        /// <summary>
        /// This method is invoked when any <see cref="TreeViewItem.IsSelected"/> subitem is changed in any way.
        /// </summary>
        /// <param name="item">The Item</param>
        /// <param name="oldValue">The old value of the item's changed selected state.</param>
        /// <param name="newValue">The new value of the item's changed selected state.</param>
        public virtual void OnChildIsSelectedChanged(
            CleanMyPCTreeListViewItem item,
            bool oldValue,
            bool newValue)
        {

            // selCount is taken before the change. Selecting adds the row and, when something was
            // already selected, marks every entry, the new one included, as multi-selected, so
            // none of them uses SelectedItemHeight. Selecting b while a is selected gives [a, b],
            // both multi-selected.
            int selCount = this.SelectedItems.Count;
            if (newValue)
            {
                // selected

                bool containedOld = this.SelectedItems.Contains(item);
                this.SelectedItems.Add(item);
                if (selCount > 0)
                {
                    for (int i = 0; i <= selCount; i++)
                    {
                        this.SelectedItems[i].IsMultiSelected = true;
                    }
                }
            }
            else
            {
                // deselected
                bool containedOld = this.SelectedItems.Contains(item);
                bool b = this.SelectedItems.Remove(item);
                item.IsMultiSelected = false;
                // A deselection that leaves a single row clears that row's multi-selected mark.
                // Removing b from [a, b] clears a's flag; removing one of three leaves the other
                // two marked.
                if (selCount <= 2)
                {
                    for (int i = 0; i < selCount - 1; i++)
                    {
                        this.SelectedItems[i].IsMultiSelected = false;
                    }
                }
            }
        }

		/// <summary>
		/// Called by child items when they got a preview mouse down event, originally being a left button down.
		/// </summary>
		/// <param name="item">The item being pressed by the mouse</param>
		/// <param name="e">Mouse button event args</param>
		/// <param name="isControlPressed">Is the ctrl key pressed on the keyboard</param>
		/// <param name="isShiftPressed">Is the shift key pressed on the keyboard</param>
		public virtual void OnChildPreviewMouseDown(CleanMyPCTreeListViewItem item, MouseButtonEventArgs e, bool isControlPressed, bool isShiftPressed)
        {
			// Shift-click with an existing selection, on a row other than the anchor, works on the
			// range between the anchor and the clicked row in list order; otherwise it acts as a
			// plain click.
			if (isShiftPressed)
			{
				if (this.SelectedItems.Count > 0)
				{
					if (this.SelectedItems.IndexOf(item) != this.SelectedItems.Count - 1)
					{
						List<CleanMyPCTreeListViewItem> allOtherItems = this.GetListViewItemContaiers(false);
						CleanMyPCTreeListViewItem lastSelectedItem = this.SelectedItems[this.SelectedItems.Count - 1];
						int selStart = -1;
						int selEnd = -1;
						// Finds the list positions of the clicked row (selStart) and the anchor
						// (selEnd), stopping once both are known.
						for (int i = 0; i < allOtherItems.Count; i++)
						{
							{
								if (allOtherItems[i] == item)
								{
									selStart = i;
									if (selEnd >= 0) break;
								}
								if (allOtherItems[i] == lastSelectedItem)
								{
									selEnd = i;
									if (selStart >= 0) break;
								}
							}
						}
						// direction steps from the anchor toward the clicked row: +1 when the
						// anchor is above it, -1 when below.
						int direction = (selEnd < selStart) ? 1 : -1;
						// determine if selected topmost is clicked
						bool topMostSelected = true;
						for (int i = selEnd; (i - selStart) * direction <= 0; i += direction)
						{
							if (allOtherItems[i].IsSelected == false)
							{
								topMostSelected = false;
								break;
							}
						}
						// When every row from the anchor to the click is already selected, the
						// range is cut short by one and those rows are only deselected, leaving
						// the clicked row selected.
						if (topMostSelected) selStart -= direction;
						// Otherwise each row in the range is deselected and reselected in walking
						// order, so SelectedItems ends with the clicked row as the new anchor.
						// Example: anchor 2 and click 5 with 3 and 4 unselected leaves rows 2 to 5
						// selected, 5 last.
						for (int i = selEnd; (i - selStart) * direction <= 0; i += direction)
						{
							allOtherItems[i].IsSelected = false;
							if (topMostSelected == false)
								allOtherItems[i].IsSelected = true;
						}
						return;
					}
				}
				isShiftPressed = false;
			}
			if (isShiftPressed == false)
			{
				// Ctrl with the left button on a selected row just deselects it.
				if (item.IsSelected == true && isControlPressed == true)
				{
					if (e.ChangedButton == MouseButton.Left)
					{
						// just deselect the item
						item.IsSelected = false;
						return;
					}
				}

				// A plain click selects the row and deselects all others, except a non-left click
				// on an already selected row, which keeps a multiple selection intact for a
				// context menu.
				if (isControlPressed == false)
				{
					bool wasSelected = item.IsSelected;
					if (wasSelected == false)
						item.IsSelected = true;

					if (wasSelected == false || e.ChangedButton == MouseButton.Left)
					{
						// deselect all other items
						for (int i = this.SelectedItems.Count - 1; i >= 0; i--)
						{
							if (this.SelectedItems[i] != item)
							{
								this.SelectedItems[i].IsSelected = false;
							}
						}
					}
				}
				else if (item.IsSelected == false && isControlPressed == true)
				{
					item.IsSelected = true;
				}
			}
		}

		/// <summary>
		/// Called by child items when they got a mouse up event, originally being a right button up.
		/// </summary>
		/// <param name="item">The child item being invoked</param>
		/// <param name="e">Mouse Button Event Args</param>
		public virtual void OnChildMouseRightButtonUp(CleanMyPCTreeListViewItem item, MouseButtonEventArgs e)
		{
			// Forwards the release to subscribers along with the row it happened on.
			if (this.MouseRightUpItemInvoked != null)
			{
				this.MouseRightUpItemInvoked(this, new ItemMouseUpEventArgs(item, e));
			}
		}

		#region Resizing columns functionality

        /// <summary>
        /// Limits the width of a column while it is being resized by its header thumb.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DragDeltaEventArgs"/> instance containing the event data.</param>
        private void DragDelta(object sender, DragDeltaEventArgs e)
        {
            // Caps a column's width while its header thumb is dragged, then enforces the header's
            // own minimum width.
            Thumb thumb = e.OriginalSource as Thumb;
            if (thumb == null)
            {
                return;
            }

            GridViewColumnHeader header = thumb.TemplatedParent as GridViewColumnHeader;
            if (header == null || header.Column == null)
            {
                return;
            }

            GridViewColumn column = header.Column;
            GridViewColumnCollection columns = this.Columns;
            int columnIndex = columns.IndexOf(column);
            if (columnIndex != -1)
            {
                double maxWidth = double.PositiveInfinity;
                switch (this.ColumnsAutoResize)
                {
                    // In StretchOne the dragged column may grow only while the stretched column
                    // keeps its header width. With viewport 800, other columns 300 and a stretched
                    // header needing 120, the cap is 800 - 300 - 120 + 1 = 381.
                    case ListsHelper.ColumnsAutoResizeMode.StretchOne:
                        int stretchedColumnIndex = this.StretchedColumnIndex;
                        GridViewColumn stretchedColumn = columns[stretchedColumnIndex];
                        GridViewColumnHeader stretchedColumnHeader = null;
                        if (this.gvhrpHeaderRow != null)
                        {
                            for (int iChild = 0, vChildrenCount = VisualTreeHelper.GetChildrenCount(this.gvhrpHeaderRow); iChild < vChildrenCount; ++iChild)
                            {
                                GridViewColumnHeader gvch = VisualTreeHelper.GetChild(this.gvhrpHeaderRow, iChild) as GridViewColumnHeader;
                                if (gvch != null && gvch.Column == stretchedColumn)
                                {
                                    stretchedColumnHeader = gvch;
                                    break;
                                }
                            }
                        }

                        double usedWidth = 0;
                        for (int i = 0; i < columns.Count; i++)
                        {
                            if (i != stretchedColumnIndex && i != columnIndex)
                            {
                                usedWidth += columns[i].ActualWidth;
                            }
                        }

                        maxWidth = this.svItemsScroller.ViewportWidth - usedWidth - this.GetHeaderRequiredWidth(stretchedColumnHeader) + 1;
                        break;

                    // In EqualSize every other column is counted at its header's required width
                    // when it may be resized, and at its current width when it may not.
                    case ListsHelper.ColumnsAutoResizeMode.EqualSize:
                        double otherColumnsWidth = 0;
                        if (this.gvhrpHeaderRow != null)
                        {
                            for (int iChild = 0, vChildrenCount = VisualTreeHelper.GetChildrenCount(this.gvhrpHeaderRow); iChild < vChildrenCount; ++iChild)
                            {
                                GridViewColumnHeader gvch = VisualTreeHelper.GetChild(this.gvhrpHeaderRow, iChild) as GridViewColumnHeader;
                                if (gvch != null && columns.IndexOf(gvch.Column) >= 0 && gvch.Column != column)
                                {
                                    CleanMyPCGridViewColumn otherColumn = gvch.Column as CleanMyPCGridViewColumn;
                                    if (otherColumn == null || otherColumn.AllowResizing)
                                    {
                                        otherColumnsWidth += this.GetHeaderRequiredWidth(gvch);
                                    }
                                    else
                                    {
                                        otherColumnsWidth += gvch.Column.ActualWidth;
                                    }
                                }
                            }
                        }

                        maxWidth = this.svItemsScroller.ViewportWidth - otherColumnsWidth + 1;
                        break;
                }

                // Over the cap, the column is set to the cap but never below its own header's
                // required width.
                if (column.ActualWidth > maxWidth)
                {
                    column.Width = Math.Max(maxWidth, this.GetHeaderRequiredWidth(header));
                    return;
                }
            }

            // Within the cap, or in no resize mode, a column is only prevented from getting
            // narrower than its header content plus the sort image area.
            double requiredWidth = this.GetHeaderRequiredWidth(header);
            if (header.Column.ActualWidth < requiredWidth)
            {
                header.Column.Width = requiredWidth;
            }
        }

        /// <summary>
        /// Updates the columns size after a column header thumb was released.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DragCompletedEventArgs"/> instance containing the event data.</param>
        private void DragCompleted(object sender, DragCompletedEventArgs e)
        {
            Thumb thumb = e.OriginalSource as Thumb;
            // Cancelled drags and thumbs outside this control's columns are ignored; the released
            // column is left alone while the others are refitted.
            if (thumb != null && !e.Canceled)
            {
                GridViewColumnHeader header = thumb.TemplatedParent as GridViewColumnHeader;
                if (header != null && this.Columns.IndexOf(header.Column) >= 0)
                {
                    this.UpdateColumnsSize(header.Column);
                }
            }
        }

        /// <summary>
        /// Updates the columns size after a column header thumb was double clicked.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        private void DragDoubleClicked(object sender, MouseButtonEventArgs e)
        {
            Thumb thumb = null;
            DependencyObject dep = e.OriginalSource as DependencyObject;
            // Walks up the visual tree from the clicked element until it meets a Thumb. When the
            // event's original source is its source, only that element itself is tested.
            for (; (thumb = dep as Thumb) == null && e.OriginalSource != e.Source && dep != null; dep = VisualTreeHelper.GetParent(dep))
            {
            }

            if (thumb != null)
            {
                GridViewColumnHeader header = thumb.TemplatedParent as GridViewColumnHeader;
                if (header != null && this.Columns.IndexOf(header.Column) >= 0)
                {
                    // A double click on a header thumb refits all columns without a resized
                    // column.
                    this.UpdateColumnsSize();
                }
            }
        }

		/// <summary>
		/// Returns the width the header content needs plus 26 for the sort image, and 1 more when
		/// the content is a CleanMyPCLabel; a 60-pixel label gives 87. It returns -1 when there is
		/// no presenter or content, which every minimum-width test passes.
		/// </summary>
		private double GetHeaderRequiredWidth(GridViewColumnHeader header)
        {
            HeaderPresenter headerPresenter = header.Template.FindName("PART_HeaderPresenter", header) as HeaderPresenter;
            double eachColumnWidth = -1;
            if (headerPresenter != null)
            {
                FrameworkElement fe = headerPresenter.Content as FrameworkElement;
                var cmlbl = headerPresenter.Content as Controls.CleanMyPCLabel;
                if (cmlbl != null)
                {
                    // A label narrower than the width recorded on the previous call gets its Width
                    // set back to that recorded value, and the ActualWidth read here is recorded
                    // for the next call.
                    if (cmlbl.ActualWidth < cmlbl.OldWidth)
                    {
                        cmlbl.Width = cmlbl.OldWidth;
                    }
                    eachColumnWidth = cmlbl.ActualWidth + 26 /*sort image*/ + 1 /*separator*/;
                    cmlbl.OldWidth = cmlbl.ActualWidth;
                }
                else
                if (fe != null)
                {
                    eachColumnWidth = fe.ActualWidth + 26 /*sort image*/;
                }
            }
            return eachColumnWidth;
        }

        /// <summary>
        /// Updates the size of the columns automagically.
        /// </summary>
        /// <param name="resizedColumn">The resized column.</param>
        private void UpdateColumnsSize(GridViewColumn resizedColumn = null)
        {
			// Fits the columns into the scroller's width according to ColumnsAutoResize; the None
			// mode changes nothing.
			GridViewColumnCollection columns = this.Columns;
			switch (this.ColumnsAutoResize)
			{
				// StretchOne gives all remaining width to one column and ignores resizedColumn.
				case ListsHelper.ColumnsAutoResizeMode.StretchOne:
					int stretchedColumnIndex = this.StretchedColumnIndex;
					GridViewColumn stretchedColumn = columns[stretchedColumnIndex];
					GridViewColumnHeader stretchedColumnHeader = null;
					List<GridViewColumnHeader> allHeaders = new List<GridViewColumnHeader>();
					if (this.gvhrpHeaderRow != null)
					{
						for (int iChild = 0, vChildrenCount = VisualTreeHelper.GetChildrenCount(this.gvhrpHeaderRow); iChild < vChildrenCount; ++iChild)
						{
							GridViewColumnHeader gvch = VisualTreeHelper.GetChild(this.gvhrpHeaderRow, iChild) as GridViewColumnHeader;
							if (gvch != null)
							{
								if (gvch.Column == stretchedColumn)
								{
									stretchedColumnHeader = gvch;
								}

								allHeaders.Add(gvch);
							}
						}
					}

					double usedWidth = 0;
					for (int i = 0; i < columns.Count; i++)
					{
						if (i != stretchedColumnIndex)
						{
							usedWidth += columns[i].ActualWidth;
						}
					}

					double stretchedRequiredWidth = this.GetHeaderRequiredWidth(stretchedColumnHeader);

					// Available width is the scroller width, less 15 when the vertical scroll bar
					// is not collapsed, less the other columns' widths, plus 1. With 800, a
					// visible bar and 500 used, the stretched column gets 286.
					double availableWidth = this.svItemsScroller.ActualWidth
						- (this.svItemsScroller.ComputedVerticalScrollBarVisibility == Visibility.Collapsed ? 0 : 15)
						- usedWidth
						+ 1
					;

					if (availableWidth >= stretchedRequiredWidth)
					{
						stretchedColumn.Width = availableWidth;
					}
					else
					{
						// When the stretched column would fall below its header width, the
						// shortfall is taken from resizable columns in header order, each shrunk
						// at most to its own required width. Needing 120 with 100 available, a
						// 150-pixel column that needs 90 becomes 130 and the loop ends.
						double toDecrease = stretchedRequiredWidth - availableWidth;
						foreach (GridViewColumnHeader columnHeader in allHeaders)
						{
							if (columnHeader.Column == null)
							{
								continue;
							}
							CleanMyPCGridViewColumn newGridViewColumn1 = columnHeader.Column as CleanMyPCGridViewColumn;
							if (newGridViewColumn1 != null)
							{
								if (!newGridViewColumn1.AllowResizing)
								{
									continue;
								}
							}
							var avgShrinkedColumnWidth = this.GetHeaderRequiredWidth(columnHeader);
							if (avgShrinkedColumnWidth <= columnHeader.Column.ActualWidth - toDecrease)
							{
								columnHeader.Column.Width = columnHeader.Column.ActualWidth - toDecrease;
								break;
							}
							else
							{
								toDecrease = toDecrease - (columnHeader.Column.ActualWidth - avgShrinkedColumnWidth);
								columnHeader.Column.Width = avgShrinkedColumnWidth;
							}
						}
					}
					break;

				// EqualSize spreads the free width equally over the columns other than
				// resizedColumn, then takes any shortfall back from resizable columns.
				case ListsHelper.ColumnsAutoResizeMode.EqualSize:
					List<GridViewColumnHeader> usedHeaders = new List<GridViewColumnHeader>();
					if (this.gvhrpHeaderRow != null)
					{
						for (int iChild = 0, vChildrenCount = VisualTreeHelper.GetChildrenCount(this.gvhrpHeaderRow); iChild < vChildrenCount; ++iChild)
						{
							GridViewColumnHeader gvch = VisualTreeHelper.GetChild(this.gvhrpHeaderRow, iChild) as GridViewColumnHeader;
							if (gvch != null)
							{
								if (columns.IndexOf(gvch.Column) >= 0)
								{
									usedHeaders.Add(gvch);
								}
							}
						}
					}

					double usedWidth1 = 0;
					for (int i = 0; i < columns.Count; i++)
					{
						usedWidth1 += columns[i].ActualWidth;
					}

					// Here 15 is subtracted whether or not the scroll bar is visible. With 800
					// wide and 600 used, 186 is free; for three columns with none excluded, each
					// gets 62, and negative free width shrinks columns the same way.
					double availableWidth1 = this.svItemsScroller.ActualWidth - 15 - usedWidth1 + 1;
					double widthPerColumn = availableWidth1 / (columns.Count - (resizedColumn == null ? 0 : 1));
					double missingWidth = 0;

					// all columns but the last one get an equal share of the free space
					for (int i = columns.Count - 2; i >= 0; i--)
					{
						GridViewColumn column = columns[i];
						if (column != resizedColumn)
						{
							double headerRequiredWidth = this.GetHeaderRequiredWidth(usedHeaders.Find(h => h.Column == column));
							double newWidth = column.ActualWidth + widthPerColumn;
							if (newWidth >= headerRequiredWidth)
							{
								column.Width = newWidth;
							}
							else
							{
								missingWidth += headerRequiredWidth - newWidth;
								column.Width = headerRequiredWidth;
							}
							availableWidth1 -= widthPerColumn;
						}
					}

					// the last column gets the rest of the free space
					if (columns.Count > 0)
					{
						// The last column gets whatever free width is left after the others took
						// their shares, so rounding differences end up in it.
						GridViewColumn lastColumn = columns[columns.Count - 1];
						if (lastColumn != resizedColumn)
						{
							double lastRequiredWidth = this.GetHeaderRequiredWidth(usedHeaders.Find(h => h.Column == lastColumn));
							double lastNewWidth = lastColumn.ActualWidth + availableWidth1;
							if (lastNewWidth >= lastRequiredWidth)
							{
								lastColumn.Width = lastNewWidth;
								availableWidth1 = 0;
							}
							else
							{
								missingWidth += lastRequiredWidth - lastNewWidth;
								availableWidth1 -= lastRequiredWidth - lastColumn.ActualWidth;
								lastColumn.Width = lastRequiredWidth;
							}
						}
					}

					// shrink resizable columns to make room for the missing width
					foreach (GridViewColumnHeader columnHeader in usedHeaders)
					{
						// Columns not in the collection, the resized column and non-resizable
						// columns are skipped when paying back missingWidth.
						if (columnHeader.Column == null || columns.IndexOf(columnHeader.Column) < 0 || columnHeader.Column == resizedColumn)
						{
							continue;
						}
						CleanMyPCGridViewColumn newGridViewColumn = columnHeader.Column as CleanMyPCGridViewColumn;
						if (newGridViewColumn != null && !newGridViewColumn.AllowResizing)
						{
							continue;
						}
						double shrinkedColumnWidth = this.GetHeaderRequiredWidth(columnHeader);
						// Shrinks one column by the whole remaining shortfall if its header still
						// fits, and stops; otherwise it takes that column down to its header width
						// and carries the rest over.
						if (shrinkedColumnWidth <= columnHeader.Column.ActualWidth - missingWidth)
						{
							columnHeader.Column.Width = columnHeader.Column.ActualWidth - missingWidth;
							return;
						}
						missingWidth -= columnHeader.Column.ActualWidth - shrinkedColumnWidth;
						columnHeader.Column.Width = shrinkedColumnWidth;
					}
					break;
			}
		}

		#endregion

		#region sorting

		/// <summary>
		/// Handles the Click event of the GridViewColumnHeader control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="args">The <see cref="System.Windows.Input.MouseButtonEventArgs" /> instance containing the event data.</param>
		public void GridViewColumnHeader_Click(object sender, MouseButtonEventArgs args)
        {
            // Every header first loses its sort arrow, so at most the clicked column shows one
            // afterwards.
            int childCount = VisualTreeHelper.GetChildrenCount(gvhrpHeaderRow);

			for (int colIndex = 0; colIndex < childCount; colIndex++)
			{
				GridViewColumnHeader child = VisualTreeHelper.GetChild(gvhrpHeaderRow, colIndex) as GridViewColumnHeader;
				if (child != null)
				{
					Grid headerGrid = child.Template.FindName("PART_HeaderGrid", child) as Grid;
					if (headerGrid != null)
					{
						Image image = LogicalTreeHelper.FindLogicalNode(headerGrid, "imageOrder") as Image;
						if (image != null)
						{
							headerGrid.Children.Remove(image);
						}
					}
				}
			}

			DependencyObject dep = args.OriginalSource as DependencyObject;
            // Walks up from the clicked element to its GridViewColumnHeader, and handles only the
            // first header found.
            while (dep != null)
            {
                dep = System.Windows.Media.VisualTreeHelper.GetParent(dep);
                if (dep == null)
                    return;
                if (dep is GridViewColumnHeader)
                {
                    GridViewColumnHeader currentHeader = dep as GridViewColumnHeader;
					CleanMyPCGridViewColumn currentColumn = currentHeader.Column as CleanMyPCGridViewColumn;
                    if (currentColumn != null)
                    {
                        // Clicks cycle through three states. On a column that is not the active
                        // sort, with SortAscending true, a click sorts ascending and flips the
                        // flag to false. The next click sorts descending and flips it back to
                        // true. A third click finds the flag true on the same expression and
                        // clears the sort.
                        if (!currentColumn.SortAscending || string.IsNullOrEmpty(this._sortExpression) || this._sortExpression != currentColumn.SortExpression)
                        {
                            // Sort rewrites the flat list in place, so ShowItems must run to
                            // realize the reordered rows.
                            if (this.Sort(currentColumn.SortExpression, currentColumn.SortAscending))
                            {
                                currentColumn.SortAscending = !currentColumn.SortAscending;
                                this.ShowItems();
								Grid headerGrid = currentHeader.Template.FindName("PART_HeaderGrid", currentHeader) as Grid;
								if (headerGrid != null)
								{
									// The arrow image follows the column's flag after the flip.
									BitmapImage imageSource = new BitmapImage(new Uri(currentColumn.SortAscending ? "/Components/Views/MainViews/arrowDownListHeader.png" : "/Components/Views/MainViews/arrowUpListHeader.png", UriKind.RelativeOrAbsolute));
									Image image = LogicalTreeHelper.FindLogicalNode(headerGrid, "imageOrder") as Image;
									if (image != null)
									{
										image.Source = imageSource;
									}
									else
									{
										Image imageShape = new Image
										{
											Source = imageSource,
											Width = 13,
											Height = 13,
											HorizontalAlignment = HorizontalAlignment.Left,
											Margin = new Thickness(0, 0, 10, 0),
											Name = "imageOrder"
										};

										headerGrid.Children.Add(imageShape);
									}
								}

							}
						}
                        else
                        {
                            // Clearing the expression stops sibling sorting, and regenerating from
                            // Items restores source order while reusing the cached containers.
                            this._sortExpression = null;
                            this.itemContainersStorage.Clear();
                            this.OnItemsChanged(this.Items, this.Items);
                        }
                    }
                    break;
                }
            }
        }


        /// <summary>
        /// Name of the Common.ResultInfo property that rows are compared by; null or empty means
        /// unsorted. GenerateViewableItems reads it too, so rows added later follow the same order.
        /// </summary>
        private string _sortExpression = null;
        private bool _sortAscending = true;
        /// <summary>
        /// Target list that SortItems fills and that then replaces itemContainersStorage.
        /// </summary>
        private List<CleanMyPCTreeListViewItem> _sortedItems;

        /// <summary>
        /// An empty expression sets the active sort to empty and returns false without touching the
        /// rows. Otherwise the roots are sorted, each expanded row's listed direct children are
        /// sorted recursively beneath it, and the result becomes the new flat list, reusing the
        /// existing containers.
        /// </summary>
        private bool Sort(string sortExpression = "", bool ascending = false)
        {
            this._sortExpression = sortExpression;

            if (!string.IsNullOrEmpty(this._sortExpression))
            {
                this._sortAscending = ascending;
                _sortedItems = new List<CleanMyPCTreeListViewItem>();
                SortItems(itemContainersStorage.FindAll((it) => it.Level == 0));
                this.itemContainersStorage = _sortedItems;
                return true;
            }
            return false;
        }

        private void SortItems(List<CleanMyPCTreeListViewItem> items)
        {
            // List.Sort is not stable, so rows that compare equal can change their relative order
            // between sorts.
            items.Sort(this.SortComparison);
            foreach (CleanMyPCTreeListViewItem item in items)
            {
                _sortedItems.Add(item);
                // Only rows whose container is expanded bring their children along; collapsed rows
                // have no listed children.
                if (item.IsExpanded)
                {
                    // sort sub
                    List<CleanMyPCTreeListViewItem> children = GetChildTreeViewItemsFromParent(item, false);
                    SortItems(children);
                }
            }
        }

        private int SortComparison(CleanMyPCTreeListViewItem it1, CleanMyPCTreeListViewItem it2)
        {
            return CompareItems(it1.DataItem, it2.DataItem);
        }

        /// <summary>
        /// Reads the sort property through reflection on the declared Common.ResultInfo type, and
        /// reverses the operands for a descending sort. Sizes 10 and 20 ascending give a negative
        /// result, placing 10 first. Null items, a missing property, values that are not
        /// IComparable and any thrown exception all compare as equal.
        /// </summary>
        int CompareItems(Common.ResultInfo d1, Common.ResultInfo d2)
        {
            if (d1 != null && d2 != null)
            {
                try
                {
                    object v1 = typeof(Common.ResultInfo).GetProperty(this._sortExpression).GetValue(d1, null);
                    object v2 = typeof(Common.ResultInfo).GetProperty(this._sortExpression).GetValue(d2, null);
                    IComparable c1 = v1 as IComparable;
                    IComparable c2 = v2 as IComparable;
                    if (c1 != null && c2 != null)
                    {
                        return _sortAscending ? c1.CompareTo(c2) : c2.CompareTo(c1);
                    }
                }
                catch { }
            }
            return 0;

        }

        void gvhrpHeaderRow_Loaded(object s, RoutedEventArgs e)
        {
            // Attaches the click handler to every header, since the headers exist only once the
            // presenter has loaded.
            int childCount = VisualTreeHelper.GetChildrenCount(gvhrpHeaderRow);

			for (int colIndex = 0; colIndex < childCount; colIndex++)
			{
				GridViewColumnHeader child = VisualTreeHelper.GetChild(gvhrpHeaderRow, colIndex) as GridViewColumnHeader;
				if (child != null)
				{
					child.MouseLeftButtonDown += new MouseButtonEventHandler(GridViewColumnHeader_Click);
				}
				// Each pass also sorts the flat list ascending by the property named IsSelected
				// and makes it the active sort expression, so generated siblings follow that order
				// until a header click changes it.
				bool b = this.Sort("IsSelected", true);
			}
		}

        void gvhrpHeaderRow_Unloaded(object s, RoutedEventArgs e)
        {
            // Detaching here means a later Loaded event does not attach a second click handler to
            // the same header.
            int childCount = VisualTreeHelper.GetChildrenCount(gvhrpHeaderRow);

            for (int colIndex = 0; colIndex < childCount; colIndex++)
            {
                GridViewColumnHeader child = VisualTreeHelper.GetChild(gvhrpHeaderRow, colIndex) as GridViewColumnHeader;
                if (child != null)
                {
                    child.MouseLeftButtonDown -= new MouseButtonEventHandler(GridViewColumnHeader_Click);
                }
            }
        }

        #endregion
    }
}
