/*
 * Shows a flat list of data objects as rows under a grid-view header row, with its own row
 * virtualization, single selection, header-click sorting, keyboard navigation and column
 * auto-sizing. ItemsSource is filtered into a fresh Items list. Each Items change wraps every data
 * object in a cached CleanMyPCListViewItem, rebuilds itemContainersStorage in display order and
 * reapplies the current sort. ShowItems then places only the rows near the viewport into the
 * template's panel, between two spacer elements. Scroll and viewport changes rerun ShowItems and
 * the column sizing, header thumbs clamp and redistribute column widths, and rows report selection
 * and mouse events back through the OnChild methods. Until OnApplyTemplate has found the named
 * template parts, ShowItems and DrawBackground return without doing anything.
 */
namespace CleanMyPC.Controls
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media.Imaging;
    using System.Windows.Data;

    /// <summary>
    /// A Control rather than an ItemsControl, so item containers, virtualization and selection are
    /// all managed by hand in this class. The rows live in itemContainersStorage, and only the few
    /// near the viewport are children of the panel at any time.
    /// </summary>
    public class CleanMyPCListView : Control
    {
        #region DependencyProperties
        /// <summary>
        /// Its change callback moves the collection-changed subscription from the old source to the
        /// new one, then rebuilds Items from the filtered contents.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(CleanMyPCListView),
            new FrameworkPropertyMetadata((IEnumerable)null, OnItemsSourceChanged));

        /// <summary>
        /// Holds the filtered snapshot built by OnItemsSourceChanged. A change to this property
        /// regenerates the containers and redraws the rows, so only assigning a different list
        /// instance has any effect; mutating the current list in place goes unnoticed.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty =
            DependencyProperty.Register("Items", typeof(List<Object>), typeof(CleanMyPCListView),
            new FrameworkPropertyMetadata(null, OnItemsChanged));

        /// <summary>
        /// A default value held in property metadata is one object shared by every instance, so the
        /// constructor assigns each list its own collection.
        /// </summary>
        public static readonly DependencyProperty ColumnsProperty =
            DependencyProperty.Register("Columns", typeof(GridViewColumnCollection), typeof(CleanMyPCListView),
            new FrameworkPropertyMetadata(new GridViewColumnCollection(), OnColumnsChanged));

        /// <summary>
        /// A change redraws the striped panel brush through DrawBackground.
        /// </summary>
        public static readonly DependencyProperty AlternatingBackgroundProperty =
            DependencyProperty.Register("AlternatingBackground", typeof(Brush), typeof(CleanMyPCListView),
            new FrameworkPropertyMetadata(null, OnAlternatingBackgroundChanged));

        /// <summary>
        /// The change callback is empty, so this class only stores the value for whatever else
        /// reads it.
        /// </summary>
        public static readonly DependencyProperty ItemContainerStyleProperty =
            DependencyProperty.Register("ItemContainerStyle", typeof(Style), typeof(CleanMyPCListView),
            new FrameworkPropertyMetadata(null, OnItemContainerStyleChanged));

        /// <summary>
        /// Like ItemContainerStyle, it is only stored; its change callback does nothing.
        /// </summary>
        public static readonly DependencyProperty ItemTemplateProperty =
            DependencyProperty.Register("ItemTemplate", typeof(DataTemplate), typeof(CleanMyPCListView),
            new FrameworkPropertyMetadata(null, OnItemTemplateChanged));

        /// <summary>
        /// Default 48. It is the unit for the spacer heights and scroll math in ShowItems and
        /// MakeVisible, and the stripe height in DrawBackground.
        /// </summary>
        public static readonly DependencyProperty ItemHeightProperty =
            DependencyProperty.Register("ItemHeight", typeof(double), typeof(CleanMyPCListView),
            new UIPropertyMetadata(48d));

        /// <summary>
        /// GetItemHeight counts this height for the selected row. With the same default as
        /// ItemHeight, selecting a row leaves all height math unchanged unless one of the two is
        /// set.
        /// </summary>
        public static readonly DependencyProperty SelectedItemHeightProperty =
            DependencyProperty.Register("SelectedItemHeight", typeof(double), typeof(CleanMyPCListView),
            new UIPropertyMetadata(48d));

        /// <summary>
        /// Chooses the branch taken in DragDelta and UpdateColumnsSize. With None,
        /// UpdateColumnsSize does nothing and DragDelta only enforces each header's minimum width.
        /// </summary>
        public static readonly DependencyProperty ColumnsAutoResizeProperty =
            DependencyProperty.Register("ColumnsAutoResize", typeof(ListsHelper.ColumnsAutoResizeMode), typeof(CleanMyPCListView),
            new UIPropertyMetadata(ListsHelper.ColumnsAutoResizeMode.None));

        /// <summary>
        /// Used only in StretchOne mode. Columns is indexed with it directly, so it must be a valid
        /// column index whenever that mode is active.
        /// </summary>
        public static readonly DependencyProperty StretchedColumnIndexProperty =
            DependencyProperty.Register("StretchedColumnIndex", typeof(int), typeof(CleanMyPCListView),
            new UIPropertyMetadata(1));
        #endregion

        #region Constructors
        /// <summary>
        /// Points the default style key at this type, so the theme style for CleanMyPCListView
        /// supplies the template holding the named parts that OnApplyTemplate looks up.
        /// </summary>
        static CleanMyPCListView()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(CleanMyPCListView),
                new FrameworkPropertyMetadata(typeof(CleanMyPCListView)));
        }

        /// <summary>
        /// Spacace, drag and double-click wiring is set here so that it exists before any template
        /// is applied.
        /// </summary>
        public CleanMyPCListView()
        {
            CanCheckUncheck = true;
            Columns = new GridViewColumnCollection();

            // Passing true for handledEventsToo lets the column-resize thumbs' drag events reach
            // this control even after a header has marked them handled.
            this.AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(DragDelta), true);
            this.AddHandler(Thumb.DragCompletedEvent, new DragCompletedEventHandler(DragCompleted), true);
            // This sees every double-click inside the control; DragDoubleClicked itself filters
            // for clicks on a header's resize thumb.
            this.AddHandler(Control.MouseDoubleClickEvent, new MouseButtonEventHandler(DragDoubleClicked), true);

            // Zero-height spacers stand in for the rows scrolled off above and below.
            // OnApplyTemplate adds them as the first and last panel children, and ShowItems relies
            // on them staying at index 0 and Count-1.
            HiddenItemsOnTop = new FrameworkElement() { Height = 0 };
            HiddenItemsOnBottom = new FrameworkElement() { Height = 0 };
        }
        #endregion

        #region Attributes
        /// <summary>
        /// Serves both as the side length of the sort arrow image and, plus 2, as the width
        /// reserved for a visible vertical scrollbar in UpdateColumnsSize.
        /// </summary>
        private static int _scrollbarWidth = 13;
        private ScrollViewer svItemsScroller;
        private Panel pItemsPanel;
        private GridViewHeaderRowPresenter gvhrpHeaderRow;
        /// <summary>
        /// The containers for the current Items, in display order. Sorting reorders this list, and
        /// every index used for keyboard moves, selection and heights refers to it.
        /// </summary>
        private List<CleanMyPCListViewItem> itemContainersStorage;
        /// <summary>
        /// Containers keyed by data-object reference. They survive Items rebuilds, so a data object
        /// keeps the same container (and its state) across filtering, sorting and collection
        /// changes. The cache is emptied only when ItemsSource is replaced by a different object.
        /// </summary>
        private List<CleanMyPCListViewItem> itemContainersStorageCache;
        private FrameworkElement HiddenItemsOnTop;
        private FrameworkElement HiddenItemsOnBottom;
        /// <summary>
        /// Predicate applied to each source item while Items is built; null keeps every item.
        /// </summary>
        private Predicate<object> filterCriterion;
        /// <summary>
        /// Updated by the OnChild callbacks and cleared on source replacement or removal; it can be
        /// null while rows exist.
        /// </summary>
        public CleanMyPCListViewItem SelectedItem;
        /// <summary>
        /// A null or empty expression means storage stays in source order.
        /// </summary>
        private string _sortExpression;
        private bool _sortAscending = true;
        #endregion

        #region Methods
        /// <summary>
        /// svItemsScroller and gvhrpHeaderRow are used without a null check, so the template must
        /// contain both. pItemsPanel is optional; without it, rendering and background drawing stay
        /// inert.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            svItemsScroller = Template.FindName("svItemsScroller", this) as ScrollViewer;
            svItemsScroller.ScrollChanged += new ScrollChangedEventHandler(svItemsScroller_ScrollChanged);
            pItemsPanel = Template.FindName("pItemsPanel", this) as Panel;
            if (pItemsPanel != null)
            {
                // The panel starts as [top spacer, bottom spacer]; ShowItems inserts rows between
                // the two.
                pItemsPanel.Children.Add(HiddenItemsOnTop);
                pItemsPanel.Children.Add(HiddenItemsOnBottom);
            }
            gvhrpHeaderRow = Template.FindName("gvhrpHeaderRow", this) as GridViewHeaderRowPresenter;
            // Headers exist only once the presenter has generated them, so the click handlers are
            // attached on Loaded and detached on Unloaded rather than here.
            gvhrpHeaderRow.Loaded += new RoutedEventHandler(GenerateHandlers);
            gvhrpHeaderRow.Unloaded += new RoutedEventHandler(DestroyHandlers);

            // The stripe brush needs both the scroller and the panel, which are known only from
            // this point.
            DrawBackground();
        }

        /// <summary>
        /// A change in vertical offset or viewport height alters which rows are near the viewport;
        /// a change in width alters how much room the columns may share.
        /// </summary>
        private void svItemsScroller_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (e.ViewportHeightChange != 0 || e.VerticalChange != 0)
            {
                ShowItems();
            }
            if (e.ViewportWidthChange != 0)
            {
                UpdateColumnsSize();
            }
        }

        /// <summary>
        /// Gates DoDeleteOrBlackList; as an auto-property it starts false.
        /// </summary>
        public bool CanDeleteFromList { get; set; }
        /// <summary>
        /// Set to true by the constructor; when false, Space no longer raises SpaceItemInvoked but
        /// is still swallowed.
        /// </summary>
        public bool CanCheckUncheck { get; set; }

        /// <summary>
        /// Carries the flag given to DoDeleteOrBlackList. The keyboard path always passes false.
        /// </summary>
        public class DeleteEventArgs : EventArgs
        {
            public DeleteEventArgs(bool justDelete)
            {
                JustDelete = justDelete;
            }

            public bool JustDelete { get; set; }
        }
        /// <summary>
        /// The control removes nothing itself. DoDeleteOrBlackList raises this and then reselects a
        /// row from whatever itemContainersStorage holds once the handlers return.
        /// </summary>
        public event EventHandler<DeleteEventArgs> DeleteItemsInvoked;
        public event Action<CleanMyPCListViewItem> EnterItemInvoked;
        public event Action<CleanMyPCListViewItem> SpaceItemInvoked;
        public event Action<CleanMyPCListViewItem> ClickInvoked;
        public event Action<CleanMyPCListViewItem> DoubleClickInvoked;
        /// <summary>
        /// Pairs the row with the original mouse arguments for MouseRightUpInvoked.
        /// </summary>
        public class ItemMouseUpEventArgs : EventArgs
        {
            public ItemMouseUpEventArgs(CleanMyPCListViewItem item, System.Windows.Input.MouseButtonEventArgs e)
            {
                this.Item = item;
                this.e = e;
            }
            public CleanMyPCListViewItem Item { get; set; }
            public System.Windows.Input.MouseButtonEventArgs e { get; set; }
        }
        public event EventHandler<ItemMouseUpEventArgs> MouseRightUpInvoked;


        /// <summary>
        /// Attached to each header's MouseLeftButtonDown by GenerateHandlers. It clears every sort
        /// arrow, finds the header that was clicked, and then either sorts by that column's
        /// SortExpression or drops sorting altogether.
        /// </summary>
        public void GridViewColumnHeader_Click(object sender, MouseButtonEventArgs args)
        {
            // The header row is looked up again from the template on each click instead of reusing
            // the stored field.
            gvhrpHeaderRow = Template.FindName("gvhrpHeaderRow", this) as GridViewHeaderRowPresenter;
            // Remove all images
            int count = VisualTreeHelper.GetChildrenCount(gvhrpHeaderRow);
            for (int childIndex = 0; childIndex < count; childIndex++)
            {
                GridViewColumnHeader header = VisualTreeHelper.GetChild(gvhrpHeaderRow, childIndex) as GridViewColumnHeader;

                if (header != null)
                {

                    // The arrow is a logical child named ImageSort inside the header template's
                    // "headergrid" part; headers without that part are skipped.
                    Grid headergrid = header.Template.FindName("headergrid", header) as Grid;

                    if (headergrid != null)
                    {
                        Image sortImage = LogicalTreeHelper.FindLogicalNode(headergrid, "ImageSort") as Image;
                        if (sortImage != null)
                        {
                            headergrid.Children.Remove(sortImage);
                        }
                    }
                }
            }

            // Walks up the visual tree from the clicked element to its header. If no header is
            // found the method returns, with every arrow already removed.
            DependencyObject clickedControl = args.OriginalSource as DependencyObject;
            do
            {
                clickedControl = VisualTreeHelper.GetParent(clickedControl);
                if (clickedControl == null)
                {
                    return;
                }
            }
            while (!(clickedControl is GridViewColumnHeader));

            GridViewColumnHeader originalSource = (clickedControl as GridViewColumnHeader);
            if (originalSource != null)
            {
                CleanMyPCGridViewColumn column = (originalSource.Column as CleanMyPCGridViewColumn);

                if (column != null)
                {
                    // With the column flag starting false, clicks cycle: sort descending (flag
                    // becomes true), then unsorted because flag is true and the expression
                    // matches, then ascending from the cleared expression (flag becomes false),
                    // then descending again. Only a column whose flag is true and which is the
                    // current sort reaches the unsorted branch.
                    if ((!column.SortAscending) || (string.IsNullOrEmpty(_sortExpression)) || (_sortExpression != column.SortExpression))
                    {
                        // If the column is not being sorted or the sort order has been reversed reset the sort order of the column
                        if (Sort(column.SortExpression, column.SortAscending))
                        {
                            // Sort only reorders storage, so the visible rows must be recomputed
                            // to show the new order.
                            ShowItems();

                            // Flipping the flag after sorting sets up the next click; the arrow
                            // image below is chosen from the flipped value.
                            column.SortAscending = !column.SortAscending;
                            Grid headergrid = originalSource.Template.FindName("headergrid", originalSource) as Grid;
                            if (headergrid != null)
                            {
                                // Set new sort direction image
                                BitmapImage image = new BitmapImage(new Uri(
                                    column.SortAscending ? "Images/sortdown.png" : "Images/sortup.png"
                                    , UriKind.RelativeOrAbsolute));
                                Image sortImage = LogicalTreeHelper.FindLogicalNode(headergrid, "ImageSort") as Image;
                                if (sortImage != null)
                                {
                                    sortImage.Source = image;
                                }
                                else
                                {
                                    // Create an image column for it.
                                    Image newImage = new Image()
                                    {
                                        Source = image
                                        ,Width = _scrollbarWidth
                                        ,Height = _scrollbarWidth
                                        ,HorizontalAlignment = HorizontalAlignment.Left
                                        ,Margin = new Thickness(0, 0, 10, 0)
                                        ,Name = "ImageSort"
                                    };
                                    // The new image is named ImageSort so the next click's lookup
                                    // finds and removes it.
                                    headergrid.Children.Add(newImage);
                                }                            
                            }
                        }
                    }
                    else
                    {
                        // Clearing storage first matters because GenerateViewableItems appends.
                        // Rerunning OnItemsChanged with the same list then refills storage from
                        // Items in source order, using cached containers, and Sort does nothing
                        // for the null expression.
                        _sortExpression = null;
                        itemContainersStorage.Clear();
                        OnItemsChanged(Items, Items);
                    }
                }
            }
        }

        /// <summary>
        /// Stores the expression and direction for later Items rebuilds, then reorders storage by
        /// reading the named property through reflection. The property is resolved from the first
        /// row's data type and applied to every row, so all data objects must expose it, and its
        /// values must be comparable by the default comparer. Returns false only for an empty
        /// expression; it returns true even when storage is empty or the property is missing.
        /// </summary>
        private bool Sort(string sortExpression = "", bool ascending = false)
        {
            _sortExpression = sortExpression;
            if (!string.IsNullOrEmpty(_sortExpression))
            {
                _sortAscending = ascending;

                // Check the first item to see if it has the sortexpression
                var firstItem = itemContainersStorage?.FirstOrDefault();
                if (firstItem != null)
                {
                    System.Reflection.PropertyInfo propertyInfo = null;
                    var currentItemType = firstItem.DataItem.GetType();
                    // Each pass reads the property from the current type and then steps to its
                    // base type, stopping once that base type has no such property. The result
                    // comes from the highest type in the chain that still exposes it, or from the
                    // data object's own type when its base does not.
                    while (currentItemType != null)
                    {
                        propertyInfo = currentItemType.GetProperty(sortExpression);
                        currentItemType = currentItemType.BaseType;
                        if (currentItemType != null && currentItemType.GetProperty(sortExpression) == null)
                            break;
                    }
                    // double check.
                    if (propertyInfo != null)
                    {
                        if (ascending)
                        {
                            // OrderBy is stable, so rows with equal values keep their current
                            // relative order. The sorted copy replaces the storage list object.
                            itemContainersStorage = itemContainersStorage.OrderBy(x => propertyInfo.GetValue(x.DataItem, null)).ToList();
                        }
                        else
                        {
                            itemContainersStorage = itemContainersStorage.OrderByDescending(x => propertyInfo.GetValue(x.DataItem, null)).ToList();
                        }
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Comparison over the stored sort expression and direction. It returns 0 (treated as
        /// equal) when either data object is null, the property is missing, either value is not
        /// IComparable, or reading the property throws.
        /// </summary>
        private int SortComparison(CleanMyPCListViewItem it1, CleanMyPCListViewItem it2)
        {
            object ob1 = it1.DataItem;
            object ob2 = it2.DataItem;

            if (ob1 != null &&
                ob2 != null)
            {
                Type type1 = ob1.GetType();
                Type type2 = ob2.GetType();

                try
                {
                    // A missing property makes GetProperty return null; the resulting exception is
                    // caught below and the pair compares as equal.
                    object item1 = type1.GetProperty(_sortExpression).GetValue(ob1, null);
                    object item2 = type2.GetProperty(_sortExpression).GetValue(ob2, null);
                    IComparable icomp1 = item1 as IComparable;
                    IComparable icomp2 = item2 as IComparable;
                    if (icomp1 != null &&
                        icomp2 != null)
                    {
                        // The descending order comes from swapping the operands, not from negating
                        // the result.
                        return _sortAscending
                            ? icomp1.CompareTo(icomp2)
                            : icomp2.CompareTo(icomp1);
                    }
                }
                catch { }
            }

            return 0;
        }

        #endregion

        #region Properties handling
        /// <summary>
        /// Subscribes to the new collection before unsubscribing from the old one; the instance
        /// handler then rebuilds Items. The callback runs only when the property value actually
        /// changes.
        /// </summary>
        private static void OnItemsSourceChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            CleanMyPCListView view = (CleanMyPCListView)sender;
            IEnumerable oldValue = (IEnumerable)e.OldValue;
            IEnumerable newValue = (IEnumerable)e.NewValue;

            INotifyCollectionChanged valueAsUpdatableCollection = newValue as INotifyCollectionChanged;
            if (valueAsUpdatableCollection != null)
            {
                valueAsUpdatableCollection.CollectionChanged += view.updatableChildCollection_CollectionChanged;
            }
            valueAsUpdatableCollection = oldValue as INotifyCollectionChanged;
            if (valueAsUpdatableCollection != null)
            {
                valueAsUpdatableCollection.CollectionChanged -= view.updatableChildCollection_CollectionChanged;
            }

            view.OnItemsSourceChanged(oldValue, newValue);
        }

        /// <summary>
        /// Forwards to the instance handler, which regenerates containers whenever the new list is
        /// non-null.
        /// </summary>
        private static void OnItemsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            CleanMyPCListView view = (CleanMyPCListView)sender;
            List<Object> oldValue = (List<Object>)e.OldValue;
            List<Object> newValue = (List<Object>)e.NewValue;
            view.OnItemsChanged(oldValue, newValue);
        }

        private static void OnColumnsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Any brush change, including to null, redraws the stripe brush.
        /// </summary>
        private static void OnAlternatingBackgroundChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            CleanMyPCListView view = (CleanMyPCListView)sender;
            Brush oldValue = (Brush)e.OldValue;
            Brush newValue = (Brush)e.NewValue;

            view.OnAlternatingBackgroundChanged(oldValue, newValue);
        }

        private static void OnItemContainerStyleChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private static void OnItemTemplateChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the items source of this list.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Gets the items of this list.
        /// </summary>
        public List<Object> Items
        {
            // Assigning a new list triggers container regeneration; edits made inside the current
            // list do not.
            get { return (List<Object>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the columns of this list.
        /// </summary>
        public GridViewColumnCollection Columns
        {
            get { return (GridViewColumnCollection)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the alternating item background of this list.
        /// </summary>
        public Brush AlternatingBackground
        {
            get { return (Brush)GetValue(AlternatingBackgroundProperty); }
            set { SetValue(AlternatingBackgroundProperty, value); }
        }

        /// <summary>
        /// Gets or sets the item style.
        /// </summary>
        public Style ItemContainerStyle
        {
            get { return (Style)GetValue(ItemContainerStyleProperty); }
            set { SetValue(ItemContainerStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the item template.
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the item height.
        /// </summary>
        public double ItemHeight
        {
            get { return (double)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selected item height.
        /// </summary>
        public double SelectedItemHeight
        {
            get { return (double)GetValue(SelectedItemHeightProperty); }
            set { SetValue(SelectedItemHeightProperty, value); }
        }

        /// <summary>
        /// Gets or sets the columns auto resize.
        /// </summary>
        public ListsHelper.ColumnsAutoResizeMode ColumnsAutoResize
        {
            get { return (ListsHelper.ColumnsAutoResizeMode)GetValue(ColumnsAutoResizeProperty); }
            set { SetValue(ColumnsAutoResizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the stretched column index.
        /// </summary>
        public int StretchedColumnIndex
        {
            get { return (int)GetValue(StretchedColumnIndexProperty); }
            set { SetValue(StretchedColumnIndexProperty, value); }
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Occurs when the itemsSource property has been forcefully changed programatically.
        /// </summary>
        /// <param name="oldValue">The old value of the ItemsSource property.</param>
        /// <param name="newValue">The new value of the ItemsSource property.</param>
        protected virtual void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            // A different source object makes every cached container obsolete: their bindings are
            // cleared, the cache is replaced, the selection reference is dropped and the view
            // returns to the top. When the same object is passed again, as from collection-change
            // and Filter calls, the cache is kept so existing containers are reused.
            if (oldValue != newValue)
            {
                if (itemContainersStorageCache != null)
                {
                    for (int i = 0; i < itemContainersStorageCache.Count; i++)
                    {
                        // Removes data bindings from each cached container before it is let go.
                        BindingOperations.ClearAllBindings(itemContainersStorageCache[i]);
                    }
                    itemContainersStorageCache.Clear();
                }
                // Runs even when there was no old cache, so the cache is never null after the
                // first call.
                itemContainersStorageCache = new List<CleanMyPCListViewItem>();

                SelectedItem = null;
                if (svItemsScroller != null)
                {
                    svItemsScroller.ScrollToTop();
                }
            }

            // Storage is always emptied here, so the regeneration triggered through Items starts
            // from nothing.
            if (itemContainersStorage != null)
            {
                itemContainersStorage.Clear();
            }
            itemContainersStorage = new List<CleanMyPCListViewItem>();

            List<object> newItems = new List<object>();
            if (newValue != null)
            {
                // Every source item is tested against the filter; a null source yields an empty
                // list.
                foreach (object item in newValue)
                {
                    if (filterCriterion == null || filterCriterion(item))
                        newItems.Add(item);
                }
            }
            // A fresh list every time guarantees the Items change callback fires, which
            // regenerates containers and shows the rows.
            Items = newItems;
        }

        /// <summary>
        /// Any removal or reset first deselects and forgets the selected row, since it may no
        /// longer exist. Every change then rebuilds all of Items from the current source, passed as
        /// both old and new value so the container cache survives. Adding one item to 1,000
        /// refilters all 1,001 and finds the first 1,000 containers in the cache.
        /// </summary>
        private void updatableChildCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if ((e.OldItems != null && e.OldItems.Count > 0) ||
                (e.Action == NotifyCollectionChangedAction.Reset))
            {
                if (SelectedItem != null)
                {
                    SelectedItem.IsSelected = false;
                    SelectedItem = null;
                }
            }

            IEnumerable itemsSource = ItemsSource;
            OnItemsSourceChanged(itemsSource, itemsSource);
        }

        /// <summary>
        /// Goes through the Reset path, so changing the filter always clears the selection and
        /// rebuilds Items. Passing null removes filtering.
        /// </summary>
        public void Filter(Predicate<object> criterion)
        {
            filterCriterion = criterion;
            updatableChildCollection_CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Occurs when the Items property has been forcefully changed programatically.
        /// </summary>
        /// <param name="oldValue">The old value of the Items property.</param>
        /// <param name="newValue">The new value of the Items property.</param>
        protected virtual void OnItemsChanged(List<Object> oldValue, List<Object> newValue)
        {
            // A null list skips regeneration; ShowItems still runs on whatever storage holds.
            if (newValue != null)
            {
                GenerateViewableItems();
            }

            ShowItems();
        }

        /// <summary>
        /// Occurs when the AlternatingBackground property has been forcefully changed programatically.
        /// </summary>
        /// <param name="oldValue">The old value of the AlternatingBackground property.</param>
        /// <param name="newValue">The new value of the AlternatingBackground property.</param>
        private void OnAlternatingBackgroundChanged(Brush oldValue, Brush newValue)
        {
            DrawBackground();
        }
        #endregion

        #region Background drawing
        /// <summary>
        /// Builds a two-pixel-wide bitmap two rows tall, with Background in the top row and
        /// AlternatingBackground in the bottom, and tiles it down the panel so row colours
        /// alternate. With ItemHeight 48 the bitmap is 2x96 and the pattern repeats every 96 units.
        /// The stripe is rebuilt only from OnApplyTemplate and AlternatingBackground changes, and
        /// its period is always two ItemHeights whatever SelectedItemHeight is.
        /// </summary>
        protected virtual void DrawBackground()
        {
            if (svItemsScroller == null || pItemsPanel == null)
            {
                return;
            }

            double itemHeight = ItemHeight;

            DrawingVisual drawingVisual = new DrawingVisual();
            using (DrawingContext drawingContext = drawingVisual.RenderOpen())
            {
                drawingContext.DrawRectangle(Background, null, new Rect(new Size(2, itemHeight)));
                drawingContext.DrawRectangle(AlternatingBackground, null, new Rect(new Point(0, itemHeight), new Size(2, itemHeight)));
            }

            // At 96 DPI one pixel equals one device-independent unit; the int cast truncates a
            // fractional row height.
            RenderTargetBitmap bitmap = new RenderTargetBitmap((int)2, (int)(2 * itemHeight), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(drawingVisual);
            if (bitmap.CanFreeze)
            {
                // A frozen bitmap cannot be modified afterwards and can be shared by the brush
                // without change tracking.
                bitmap.Freeze();
            }
            ImageBrush brush = new ImageBrush(bitmap);
            brush.TileMode = TileMode.Tile;
            brush.Stretch = Stretch.Fill;
            // Absolute units make one tile exactly 2 by 2*ItemHeight units, anchored to the
            // panel's top, so the stripes line up with rows placed from offset zero.
            brush.Viewport = new Rect(0, 0, 2, 2 * itemHeight);
            brush.ViewportUnits = BrushMappingMode.Absolute;

            pItemsPanel.Background = brush;
        }
        #endregion

        #region Item generation
        /// <summary>
        /// Appends a container for each item of Items to storage, so callers must have emptied
        /// storage first, then reapplies the stored sort so rebuilt lists keep their order.
        /// </summary>
        private void GenerateViewableItems()
        {
            List<object> itemsSource = Items;
            itemContainersStorage.AddRange(GenerateViewableItems(itemsSource, null));

            bool bRet = Sort(_sortExpression, _sortAscending);
        }

        /// <summary>
        /// Builds a list of items, given a data container and a parent.
        /// </summary>
        /// <param name="itemsCollection">The data container.</param>
        /// <param name="parent">The parent.</param>
        private IEnumerable<CleanMyPCListViewItem> GenerateViewableItems(IEnumerable itemsCollection, CleanMyPCTreeListViewItem parent)
        {
            if (itemsCollection != null)
            {
                foreach (object item in itemsCollection)
                {
                    CleanMyPCListViewItem existingTlvi = itemContainersStorageCache.Find(tlvi => tlvi.DataItem == item);

                    if (existingTlvi == null)
                    {
                        Type itemType = item.GetType();
                        existingTlvi = new CleanMyPCListViewItem(item, this);

                        // Caching here lets later rebuilds of the same source hand back this
                        // container instead of a new one.
                        itemContainersStorageCache.Add(existingTlvi);
                    }

                    yield return existingTlvi;
                }
            }
        }

        /// <summary>
        /// Virtualizes the rows. Spacer heights stand in for the rows outside the viewport, a
        /// three-row buffer is kept on each side, and the panel's current rows are reused where
        /// they already match the new visible run. The method does nothing before the template
        /// parts exist, before the viewport has a height, or before storage is created.
        /// </summary>
        private void ShowItems()
        {
            if (svItemsScroller == null || pItemsPanel == null || svItemsScroller.ViewportHeight == 0 || itemContainersStorage == null)
            {
                return;
            }

            // Header heights
            double itemsHeight = ComputeItemsHeight();
            double itemHeight = ItemHeight;
            // Spacers are floored to whole rows, less three rows of buffer, and never negative.
            // Example: ItemHeight 48, 100 rows, offset 1000, viewport 400: total 4800, top =
            // (20-3)*48 = 816, bottom = (floor(3400/48)-3)*48 = 67*48 = 3216. The rows between 816
            // and 1584 are rows 17 to 32, sixteen in all.
            double topSpaceHeight = Math.Max((Math.Floor(svItemsScroller.VerticalOffset / itemHeight) - 3) * itemHeight, 0);
            double bottomSpaceHeight = Math.Max((Math.Floor((itemsHeight - svItemsScroller.VerticalOffset - svItemsScroller.ViewportHeight) / itemHeight) - 3) * itemHeight, 0);

            // Setup height elements
            HiddenItemsOnTop.Height = topSpaceHeight;
            HiddenItemsOnBottom.Height = bottomSpaceHeight;

            // Get visible items
            List<CleanMyPCListViewItem> visibleItems = GetVisibleItems(topSpaceHeight, itemsHeight - bottomSpaceHeight);

            // Try to recycle existing items
            int equalItemCentralListIndex = -1, equalItemCentralPanelIndex = -1;
            int startIndex = -1, endIndex = -1, currentVisibleIndex = -1, currentChildrenIndex = -1;
            int startChildrenIndex = -1, endChildrenIndex = -1;

            // Panel children are [top spacer, rows..., bottom spacer], so rows occupy indices 1 to
            // Count-2. The search picks a middle row that is in both the new list and the panel,
            // then widens the match in both directions while the elements agree, giving
            // startIndex/endIndex in the list and startChildrenIndex/endChildrenIndex in the
            // panel.
            int visibleItemsCount = visibleItems.Count;
            if (visibleItemsCount > 0)
            {
                int panelItemsCount = pItemsPanel.Children.Count;
                // More than two children means at least one row sits between the spacers;
                // otherwise nothing can be reused.
                if (panelItemsCount > 2)
                {
                    // The middle anchor is taken from whichever sequence is shorter, new list or
                    // panel rows, so the anchor is likely to exist in the other one.
                    if (visibleItemsCount >= panelItemsCount - 2)
                    {
                        // Find central equal pair
                        equalItemCentralListIndex = visibleItemsCount / 2;
                        equalItemCentralPanelIndex = pItemsPanel.Children.IndexOf(visibleItems[equalItemCentralListIndex]);
                        if (equalItemCentralPanelIndex >= 0)
                        {
                            // Fine tune central pair checking
                            currentVisibleIndex = equalItemCentralListIndex - 1;
                            currentChildrenIndex = equalItemCentralPanelIndex - 1;
                            // Stops before index 0 so the top spacer is never compared as if it
                            // were a row.
                            while (currentChildrenIndex >= 1 && currentVisibleIndex >= 0)
                            {
                                if (visibleItems[currentVisibleIndex] != pItemsPanel.Children[currentChildrenIndex])
                                {
                                    break;
                                }
                                currentVisibleIndex--;
                                currentChildrenIndex--;
                            }
                            startIndex = currentVisibleIndex + 1;
                            startChildrenIndex = currentChildrenIndex + 1;

                            currentVisibleIndex = equalItemCentralListIndex + 1;
                            currentChildrenIndex = equalItemCentralPanelIndex + 1;
                            // Stops before Count-1 so the bottom spacer is never compared.
                            while (currentChildrenIndex < pItemsPanel.Children.Count - 1 && currentVisibleIndex < visibleItems.Count)
                            {
                                if (visibleItems[currentVisibleIndex] != pItemsPanel.Children[currentChildrenIndex])
                                {
                                    break;
                                }
                                currentVisibleIndex++;
                                currentChildrenIndex++;
                            }
                            endIndex = currentVisibleIndex - 1;
                            endChildrenIndex = currentChildrenIndex - 1;
                        }

                        // A matched run of fewer than three rows, including no match at all with
                        // both indexes still -1, is not worth keeping, so the full rebuild is
                        // forced.
                        if (endIndex - startIndex <= 1)
                        {
                            equalItemCentralListIndex = -1;
                        }
                    }
                    else
                    {
                        // Find central equal pair
                        equalItemCentralPanelIndex = (panelItemsCount - 2) / 2;
                        // A child that is not a row gives null, whose IndexOf is -1, which skips
                        // reuse.
                        equalItemCentralListIndex = visibleItems.IndexOf(pItemsPanel.Children[equalItemCentralPanelIndex] as CleanMyPCListViewItem);
                        if (equalItemCentralListIndex >= 0)
                        {
                            // Fine tune central pair checking
                            currentVisibleIndex = equalItemCentralListIndex - 1;
                            currentChildrenIndex = equalItemCentralPanelIndex - 1;
                            while (currentChildrenIndex >= 1 && currentVisibleIndex >= 0)
                            {
                                if (visibleItems[currentVisibleIndex] != pItemsPanel.Children[currentChildrenIndex])
                                {
                                    break;
                                }
                                currentVisibleIndex--;
                                currentChildrenIndex--;
                            }
                            startIndex = currentVisibleIndex + 1;
                            startChildrenIndex = currentChildrenIndex + 1;

                            currentVisibleIndex = equalItemCentralListIndex + 1;
                            currentChildrenIndex = equalItemCentralPanelIndex + 1;
                            while (currentChildrenIndex < pItemsPanel.Children.Count - 1 && currentVisibleIndex < visibleItems.Count)
                            {
                                if (visibleItems[currentVisibleIndex] != pItemsPanel.Children[currentChildrenIndex])
                                {
                                    break;
                                }
                                currentVisibleIndex++;
                                currentChildrenIndex++;
                            }
                            endIndex = currentVisibleIndex - 1;
                            endChildrenIndex = currentChildrenIndex - 1;
                        }

                        if (endIndex - startIndex <= 1)
                        {
                            equalItemCentralListIndex = -1;
                        }
                    }
                }
            }

            // Full recycle
            if (equalItemCentralListIndex >= 0 && equalItemCentralPanelIndex >= 0)
            {
                // Example: panel [T,a,b,c,d,e,B], visible [c,d,e,f,g]. The anchor e matches panel
                // index 5, and widening back gives start 0 and startChildren 3, with end 2 and
                // endChildren 5. Removing indexes 1 and 2 leaves [T,c,d,e,B], and endChildren
                // shifts by the two removed rows to 3, so nothing follows the run. f and g are
                // then inserted before the bottom spacer, giving [T,c,d,e,f,g,B].
                int lastOldBottomChildIndex = pItemsPanel.Children.Count - 1;
                if (startChildrenIndex > 1)
                {
                    pItemsPanel.Children.RemoveRange(1, startChildrenIndex - 1);
                }
                int bottomItemsCount = pItemsPanel.Children.Count - 1;
                // The removal above moved the run up by the number of rows taken out, so the end
                // index is shifted by that same negative count.
                endChildrenIndex += bottomItemsCount - lastOldBottomChildIndex;
                if (endChildrenIndex < pItemsPanel.Children.Count - 2)
                {
                    pItemsPanel.Children.RemoveRange(endChildrenIndex + 1, pItemsPanel.Children.Count - endChildrenIndex - 2);
                }

                // Rows that belong before the kept run are inserted from index 1 upward, in list
                // order.
                for (currentVisibleIndex = 0; currentVisibleIndex < startIndex; currentVisibleIndex++)
                {
                    pItemsPanel.Children.Insert(currentVisibleIndex + 1, visibleItems[currentVisibleIndex]);
                }

                bottomItemsCount = pItemsPanel.Children.Count - 1;
                currentChildrenIndex = 0;
                currentVisibleIndex = endIndex + 1;
                // Rows after the run are inserted just before the bottom spacer; each insertion
                // moves the spacer one place down.
                while (currentVisibleIndex < visibleItems.Count)
                {
                    pItemsPanel.Children.Insert(currentChildrenIndex + bottomItemsCount, visibleItems[currentVisibleIndex]);
                    currentChildrenIndex++;
                    currentVisibleIndex++;
                }
            }
            else
            {
                // Without a usable run, every row between the two spacers is removed and the
                // visible list is inserted in order.
                pItemsPanel.Children.RemoveRange(1, pItemsPanel.Children.Count - 2);
                for (int i = 0; i < visibleItems.Count; i++)
                {
                    pItemsPanel.Children.Insert(i + 1, visibleItems[i]);
                }
            }
        }

        /// <summary>
        /// Walks the real row heights, selected rows included. The first loop skips rows until the
        /// running total reaches topSpaceHeight; the second collects rows until the total reaches
        /// the second bound, so a row straddling either bound is counted on the later side. The
        /// capacity argument is only an initial size hint.
        /// </summary>
        private List<CleanMyPCListViewItem> GetVisibleItems(double topSpaceHeight, double topSpaceAndVisibleSpaceHeight)
        {
            double accumulatedHeight = 0;

            int i = 0;
            while (i < itemContainersStorage.Count && accumulatedHeight < topSpaceHeight)
            {
                accumulatedHeight += GetItemHeight(itemContainersStorage[i]);
                i++;
            }

            // The capacity hint is computed from the bound divided by ItemHeight.
            List<CleanMyPCListViewItem> visibleItems = new List<CleanMyPCListViewItem>((int)(topSpaceAndVisibleSpaceHeight / ItemHeight));
            while (i < itemContainersStorage.Count && accumulatedHeight < topSpaceAndVisibleSpaceHeight)
            {
                accumulatedHeight += GetItemHeight(itemContainersStorage[i]);
                visibleItems.Add(itemContainersStorage[i]);
                i++;
            }

            return visibleItems;
        }

        private double ComputeItemsHeight()
        {
            return ComputeFirstNItemsHeight(itemContainersStorage.Count);
        }

        /// <summary>
        /// Sums the heights of the first n rows, stopping early if n exceeds the row count; zero or
        /// a negative n gives 0. Each call is a linear walk.
        /// </summary>
        private double ComputeFirstNItemsHeight(int n)
        {
            double accumulator = 0;
            for (int i = 0; i < n && i < itemContainersStorage.Count; i++)
            {
                accumulator += GetItemHeight(itemContainersStorage[i]);
            }
            return accumulator;
        }

        /// <summary>
        /// Only the selection changes a row's counted height; a selected row uses
        /// SelectedItemHeight.
        /// </summary>
        private double GetItemHeight(CleanMyPCListViewItem item)
        {
            if (item.IsSelected)
            {
                return SelectedItemHeight;
            }
            return ItemHeight;
        }
        #endregion

        #region Keyboard events
        /// <summary>
        /// Gaining focus with nothing selected marks the first row selected. SelectedItem itself
        /// changes only if that row reports back through OnChildIsSelectedChanged.
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);

            if (SelectedItem == null)
            {
                if (itemContainersStorage != null)
                {
                    if (itemContainersStorage.Count > 0)
                    {
                        itemContainersStorage[0].IsSelected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Runs in the preview phase, so these keys are seen before the rows get them. Back and
        /// Delete both call DoDeleteOrBlackList(false) and leave the event unhandled. Space is
        /// always handled, even when nothing is raised. Up and Down are handled only when a row is
        /// selected. Left and Right are always swallowed.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            switch (e.Key)
            {
                case Key.Back:
                case Key.Delete:
                    DoDeleteOrBlackList(false);
                    break;

                case Key.Enter:
                    if (SelectedItem != null && EnterItemInvoked != null)
                    {
                        EnterItemInvoked(SelectedItem);
                    }
                    break;

                case Key.Space:
                    if (CanCheckUncheck &&
                        SelectedItem != null &&
                        SpaceItemInvoked != null)
                    {
                        SpaceItemInvoked(SelectedItem);
                    }
                    e.Handled = true;
                    break;

                case Key.Down:
                    {
                        var selectedItem = SelectedItem;
                        if (selectedItem != null)
                        {
                            // If the selected row is no longer in storage, IndexOf gives -1 and
                            // Down selects the first row. On the last row, Down keeps the
                            // selection and only scrolls it into view.
                            int currentItemIndex = itemContainersStorage.IndexOf(selectedItem);
                            if (currentItemIndex < itemContainersStorage.Count - 1)
                            {
                                CleanMyPCListViewItem nextItem = itemContainersStorage[currentItemIndex + 1];
                                selectedItem.IsSelected = false;
                                nextItem.IsSelected = true;
                                MakeVisible(nextItem);
                            }
                            else
                            {
                                MakeVisible(selectedItem);
                            }
                            e.Handled = true;
                        }
                        break;
                    }

                case Key.Up:
                    {
                        var selectedItem = SelectedItem;
                        if (selectedItem != null)
                        {
                            // At the first row, or when the selected row is missing from storage,
                            // Up keeps the selection and only scrolls to it.
                            int currentItemIndex = itemContainersStorage.IndexOf(selectedItem);
                            if (currentItemIndex > 0)
                            {
                                CleanMyPCListViewItem nextItem = itemContainersStorage[currentItemIndex - 1];
                                selectedItem.IsSelected = false;
                                nextItem.IsSelected = true;
                                MakeVisible(nextItem);
                            }
                            else
                            {
                                MakeVisible(selectedItem);
                            }
                            e.Handled = true;
                        }
                        break;
                    }

                case Key.Left:
                    e.Handled = true;
                    break;

                case Key.Right:
                    e.Handled = true;
                    break;
            }
        }
        #endregion

        #region Item Visibility
        /// <summary>
        /// A row that is not currently in the panel cannot be brought into view directly, so its
        /// top offset is computed from the row heights and the scroller is moved. If the row lies
        /// below the viewport it lands at the bottom edge; if above, at the top. The resulting
        /// ScrollChanged runs ShowItems. Example: ItemHeight 48, row 30, offset 0, viewport 400:
        /// top 1440 lies below, so the scroller moves to 1440+48-400 = 1088.
        /// </summary>
        public void MakeVisible(CleanMyPCListViewItem item)
        {
            if (IsItemVrtualized(item))
            {
                int itemIndex = itemContainersStorage.IndexOf(item);

                double accumulatedHeightBeforeTarget = ComputeFirstNItemsHeight(itemIndex);
                double targetItemHeight = GetItemHeight(item);

                if (accumulatedHeightBeforeTarget > svItemsScroller.VerticalOffset + svItemsScroller.ViewportHeight)
                {
                    svItemsScroller.ScrollToVerticalOffset(accumulatedHeightBeforeTarget + targetItemHeight - svItemsScroller.ViewportHeight);
                }
                else
                {
                    if (accumulatedHeightBeforeTarget + targetItemHeight < svItemsScroller.VerticalOffset)
                    {
                        svItemsScroller.ScrollToVerticalOffset(accumulatedHeightBeforeTarget);
                    }
                }
            }

            // Runs for every row. For one already in the panel, WPF's own BringIntoView does the
            // scrolling.
            item.BringIntoView();
        }
        #endregion

        #region Dynamic filterting and item adding
        /// <summary>
        /// Does nothing unless CanDeleteFromList is true and a handler is attached. Before raising
        /// the event it notes where the selection is, so a neighbour can be selected afterwards.
        /// Example: five rows with index 4 selected gives 3; if a row is removed, min(3, 3) selects
        /// the new last row. With index 1 selected, index 1 becomes the row that followed.
        /// </summary>
        public void DoDeleteOrBlackList(bool justDelete)
        {
            if (itemContainersStorage == null)
                return;

            if (CanDeleteFromList)
            {
                if (DeleteItemsInvoked != null)
                {
                    int indexToSelect = -1;
                    // Reselection is planned only with more than one row and a current selection;
                    // otherwise nothing is selected after the event.
                    if (itemContainersStorage.Count > 1 &&
                        SelectedItem != null)
                    {
                        indexToSelect = itemContainersStorage.IndexOf(SelectedItem);
                        if (indexToSelect == itemContainersStorage.Count - 1)
                        {
                            indexToSelect--; // select next one after removal or last item if this is last item.
                        }
                    }

                    DeleteItemsInvoked(this, new DeleteEventArgs(justDelete));

                    if (indexToSelect != -1 && itemContainersStorage.Count > 0)
                    {
                        if (SelectedItem != null)
                        {
                            SelectedItem.IsSelected = false;
                        }
                        // Clamped to the last index because the handlers may have removed more
                        // than one row.
                        itemContainersStorage[Math.Min(indexToSelect, itemContainersStorage.Count - 1)].IsSelected = true;
                    }
                }
            }
        }

        /// <summary>
        /// A copy, so callers can read the display order without being able to change storage.
        /// </summary>
        public List<CleanMyPCListViewItem> GetListViewItemContaiers()
        {
            return new List<CleanMyPCListViewItem>(itemContainersStorage);
        }

        public CleanMyPCListViewItem GetContainerFromItem(object dataItem)
        {
            // Matches with Equals, not by reference as the container cache does, and dataItem must
            // not be null. Returns null when nothing matches.
            return itemContainersStorage.Find(lvi => dataItem.Equals(lvi.DataItem));
        }
        #endregion

        #region Virtualization
        /// <summary>
        /// Virtualized here means not currently a child of the panel. Before the template supplies
        /// a panel, every row counts as virtualized.
        /// </summary>
        public bool IsItemVrtualized(CleanMyPCListViewItem item)
        {
            if (pItemsPanel == null)
            {
                return true;
            }

            return pItemsPanel.Children.Contains(item) == false;
        }
        #endregion

        #region Container to selector events

        /// <summary>
        /// Called by a child item when its selection state changes.
        /// </summary>
        /// <param name="item">The item that has changed.</param>
        /// <param name="oldValue">The old value of the IsSelected property.</param>
        /// <param name="newValue">The new value of the IsSelected property.</param>
        public virtual void OnChildIsSelectedChanged(CleanMyPCListViewItem item, bool oldValue, bool newValue)
        {
            // Keeps a single selection among storage rows: selecting one deselects every other
            // selected row there. Cached rows that are filtered out of storage are not touched. If
            // deselected rows report back through this method, their false branch clears
            // SelectedItem, which is why the assignment comes after the loop. Any row reporting
            // false clears SelectedItem, even if it was not the selected one.
            if (newValue == true)
            {
                foreach (CleanMyPCListViewItem i in itemContainersStorage)
                {
                    if (i.IsSelected == true && i != item)
                    {
                        i.IsSelected = false;
                    }
                }

                SelectedItem = item;
            }
            else
            {
                SelectedItem = null;
            }
        }

        /// <summary>
        /// The Control and Shift flags are not used, so a click always replaces the selection with
        /// the clicked row.
        /// </summary>
        public virtual void OnChildPreviewMouseDown(CleanMyPCListViewItem item, MouseButtonEventArgs e, bool isControlPressed, bool isShiftPressed)
        {
            var selectedItem = SelectedItem;
            if (selectedItem !=null)
            {
                selectedItem.IsSelected = false;
            }
            item.IsSelected = true;
        }

        public virtual void OnChildMouseDoubleClick(CleanMyPCListViewItem item, MouseButtonEventArgs e)
        {
            // Sets the reference without touching IsSelected, so a double-click alone does not
            // change which row is marked selected. A null row raises nothing.
            SelectedItem = item;
            if (SelectedItem != null)
            {
                if (DoubleClickInvoked != null)
                {
                    DoubleClickInvoked(SelectedItem);
                }
            }
        }
        public virtual void OnChildMouseClick(CleanMyPCListViewItem item, MouseButtonEventArgs e)
        {
            // Like the double-click path, this only sets the reference before raising
            // ClickInvoked.
            SelectedItem = item;
            if (SelectedItem != null)
            {
                if (ClickInvoked != null)
                {
                    ClickInvoked(SelectedItem);
                }
            }
        }
        public virtual void OnChildMouseRightButtonUp(CleanMyPCListViewItem item, MouseButtonEventArgs e)
        {
            // Raised for every right-button release a row reports, whether or not that row is
            // selected.
            if (MouseRightUpInvoked != null)
            {
                MouseRightUpInvoked(this, new ItemMouseUpEventArgs(item, e));
            }
        }

        /// <summary>
        /// An index outside storage is ignored; a valid one selects that row without scrolling to
        /// it.
        /// </summary>
        public void SelectItem(int index)
        {
            if (itemContainersStorage == null)
                return;

            if (itemContainersStorage.Count > index &&
                index >= 0)
            {
                if (SelectedItem != null)
                {
                    SelectedItem.IsSelected = false;
                }
                if (itemContainersStorage[index] != null)
                {
                    itemContainersStorage[index].IsSelected = true;
                }
            }
        }
        #endregion

        #region Drag delta
        /// <summary>
        /// Runs on every drag step of a header's resize thumb and caps the dragged column so the
        /// other columns still fit in the viewport. The cap is then combined with the header's own
        /// minimum width. When the mode is None, or the column is not in Columns, only the minimum
        /// is enforced.
        /// </summary>
        private void DragDelta(object sender, DragDeltaEventArgs e)
        {
            Thumb t = e.OriginalSource as Thumb;
            if (t != null)
            {
                GridViewColumnHeader header = t.TemplatedParent as GridViewColumnHeader;
                if (header != null)
                {
                    GridViewColumn column = header.Column;
                    if (column != null)
                    {
                        GridViewColumnCollection columns = Columns;

                        int columnIndex = columns.IndexOf(column);
                        if (columnIndex != -1)
                        {
                            double maxAvailableWidthForColumn = double.MaxValue;

                            switch (ColumnsAutoResize)
                            {
                                case ListsHelper.ColumnsAutoResizeMode.StretchOne:
                                    int stretchColumnIndex = StretchedColumnIndex;
                                    // The stretched column must exist in Columns; its header is
                                    // found by scanning the presenter's children.
                                    GridViewColumn stretchGridColumn = columns[stretchColumnIndex];
                                    GridViewColumnHeader stretchHeader = null;
                                    if (gvhrpHeaderRow != null)
                                    {
                                        int count = VisualTreeHelper.GetChildrenCount(gvhrpHeaderRow);
                                        for (int childIndex = 0; childIndex < count; childIndex++)
                                        {
                                            GridViewColumnHeader h = VisualTreeHelper.GetChild(gvhrpHeaderRow, childIndex) as GridViewColumnHeader;
                                            if (h != null)
                                            {
                                                if (h.Column == stretchGridColumn)
                                                {
                                                    stretchHeader = h;
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    // get width of other columns
                                    double otherWidth = 0;
                                    for (int index = 0; index < columns.Count; index++)
                                    {
                                        if (index != stretchColumnIndex && index != columnIndex)
                                        {
                                            otherWidth += columns[index].ActualWidth;
                                        }
                                    }

                                    // Cap = viewport width minus the other columns' widths
                                    // (excluding the stretched and dragged ones) minus the width
                                    // the stretched header needs, plus 1. Example: viewport 600,
                                    // other column 100, stretched header needing 80: cap 421, so a
                                    // drag to 450 is pulled back to 421 unless the dragged header
                                    // needs more.
                                    maxAvailableWidthForColumn = svItemsScroller.ViewportWidth - otherWidth - GetHeaderRequiredWidth(stretchHeader) + 1;
                                    break;

                                case ListsHelper.ColumnsAutoResizeMode.EqualSize:
                                    double otherWidths = 0;

                                    // get width of other columns
                                    if (gvhrpHeaderRow != null)
                                    {
                                        int count = VisualTreeHelper.GetChildrenCount(gvhrpHeaderRow);
                                        for (int childIndex = 0; childIndex < count; childIndex++)
                                        {
                                            GridViewColumnHeader h = VisualTreeHelper.GetChild(gvhrpHeaderRow, childIndex) as GridViewColumnHeader;
                                            if (h != null)
                                            {
                                                // Each other column counts at its header's minimum
                                                // width when it may be resized, and at its present
                                                // width when it may not, since only resizable
                                                // columns can later give way.
                                                if (columns.IndexOf(h.Column) >= 0)
                                                {
                                                    if (h.Column != column)
                                                    {
                                                        CleanMyPCGridViewColumn gc;
                                                        if ((gc = h.Column as CleanMyPCGridViewColumn) == null || gc.AllowResizing)
                                                        {
                                                            otherWidths += GetHeaderRequiredWidth(h);
                                                        }
                                                        else
                                                        {
                                                            otherWidths += h.Column.ActualWidth;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    // Cap = viewport width minus what the other columns must keep,
                                    // plus 1.
                                    maxAvailableWidthForColumn = svItemsScroller.ViewportWidth - otherWidths + 1;
                                    break;
                            }

                            if (column.ActualWidth > maxAvailableWidthForColumn)
                            {
                                // The header's own minimum wins over the cap, and returning here
                                // skips the minimum check below.
                                column.Width = Math.Max(maxAvailableWidthForColumn, GetHeaderRequiredWidth(header));
                                return;
                            }
                        }

                        // Prevents a drag from shrinking a column below its header's required
                        // width.
                        double requiredWidth = GetHeaderRequiredWidth(header);
                        if (header.Column.ActualWidth < requiredWidth)
                        {
                            header.Column.Width = requiredWidth;
                        }
                    }
                }
            }
        }
        #endregion

        #region Drag completed
        /// <summary>
        /// A cancelled drag leaves widths alone. A completed one redistributes the spare width,
        /// passing the dragged column so EqualSize mode keeps it at the size the user gave it.
        /// </summary>
        private void DragCompleted(object sender, DragCompletedEventArgs e)
        {
            Thumb t = e.OriginalSource as Thumb;
            if (t != null)
            {
                if (!e.Canceled)
                {
                    GridViewColumnHeader header = t.TemplatedParent as GridViewColumnHeader;
                    if (header != null)
                    {
                        if (Columns.IndexOf(header.Column) >= 0)
                        {
                            UpdateColumnsSize(header.Column);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks up the visual parents from the clicked element to a resize thumb, but only when
        /// the event's original source differs from its source. A double-click on a thumb of one of
        /// this list's columns redistributes widths with no column excluded.
        /// </summary>
        private void DragDoubleClicked(object sender, MouseButtonEventArgs e)
        {
            Thumb t = null;
            DependencyObject reference = e.OriginalSource as DependencyObject;
            while ((t = reference as Thumb) == null && e.OriginalSource != e.Source && reference != null)
            {
                reference = VisualTreeHelper.GetParent(reference);
            }

            if (t != null)
            {
                GridViewColumnHeader header = t.TemplatedParent as GridViewColumnHeader;
                if (header != null)
                {
                    if (Columns.IndexOf(header.Column) >= 0)
                    {
                        UpdateColumnsSize();
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns the header content's rendered width plus a fixed 26, or 27 for a CleanMyPCLabel.
        /// Returns -1 when the template has no HeaderPresenter or its content is not a
        /// FrameworkElement, which every width comparison then satisfies. For a label it can also
        /// set Width and always updates OldWidth, so each call changes the label.
        /// </summary>
        private double GetHeaderRequiredWidth(GridViewColumnHeader header)
        {
            HeaderPresenter headerPresenter = header.Template.FindName("HeaderPresenter", header) as HeaderPresenter;
            double requiredWidth = -1;
            if (headerPresenter != null)
            {
                FrameworkElement element = headerPresenter.Content as FrameworkElement;

                CleanMyPCLabel cleanMyPCLabel;
                if ((cleanMyPCLabel = headerPresenter.Content as CleanMyPCLabel) != null)
                {
                    if (cleanMyPCLabel.ActualWidth < cleanMyPCLabel.OldWidth)
                    {
                        // this is to monitor wrapping, if ActualWidth goes smaller than OldWidth (word wrapped)
                        // set width to OldWidth retained value to calculate appropriate ActualWidth
                        cleanMyPCLabel.Width = cleanMyPCLabel.OldWidth;
                    }

                    requiredWidth = cleanMyPCLabel.ActualWidth + 26 + 1;
                    // retain calculated width to monitor wrapping;
                    cleanMyPCLabel.OldWidth = cleanMyPCLabel.ActualWidth;
                }
                else if (element != null)
                {
                    requiredWidth = element.ActualWidth + 26;
                }
            }
            return requiredWidth;
        }

        /// <summary>
        /// Fits the columns to the scroller's width. StretchOne gives the leftover to one column,
        /// while EqualSize shares it among the resizable columns. A column given as resizedColumn
        /// is left out of the EqualSize share; None leaves every width untouched.
        /// </summary>
        private void UpdateColumnsSize(GridViewColumn resizedColumn = null)
        {
            GridViewColumnCollection columns = Columns;
            switch (ColumnsAutoResize)
            {
                case ListsHelper.ColumnsAutoResizeMode.StretchOne:
                    // selected index is available only for this mode
                    int stretchColumnIndex = StretchedColumnIndex;
                    GridViewColumn stretchGridColumn = columns[stretchColumnIndex];

                    GridViewColumnHeader stretchHeader = null;
                    List<GridViewColumnHeader> all = new List<GridViewColumnHeader>();
                    // Get all visible headers
                    if (gvhrpHeaderRow != null)
                    {
                        int count = VisualTreeHelper.GetChildrenCount(gvhrpHeaderRow);
                        for (int childIndex = 0; childIndex < count; childIndex++)
                        {
                            GridViewColumnHeader header = VisualTreeHelper.GetChild(gvhrpHeaderRow, childIndex) as GridViewColumnHeader;
                            if (header != null)
                            {
                                if (header.Column == stretchGridColumn)
                                {
                                    stretchHeader = header;
                                }
                                all.Add(header);
                            }
                        }
                    }

                    // get width of other columns
                    double otherWidth = 0;
                    for (int index = 0; index < columns.Count; index++)
                    {
                        if (index != stretchColumnIndex)
                        {
                            otherWidth += columns[index].ActualWidth;
                        }
                    }

                    double requiredStretch = GetHeaderRequiredWidth(stretchHeader);
                    // Leftover = scroller width, minus 15 when the vertical scrollbar is not
                    // collapsed, minus all other columns, plus 1. Example: 615 wide with the bar
                    // shown and others 500 gives 101.
                    double optimalStretch = svItemsScroller.ActualWidth - (svItemsScroller.ComputedVerticalScrollBarVisibility != Visibility.Collapsed ? _scrollbarWidth + 2 : 0) - otherWidth + 1;
                    if (optimalStretch >= requiredStretch)
                    {
                        stretchGridColumn.Width = optimalStretch;
                    }
                    else
                    {
                        // When the stretched header needs more than that leftover, the shortfall
                        // is taken from resizable headers in visual order, the stretched one
                        // included, each shrinking down to its own minimum at most. Example: need
                        // 120 against 101 leaves 19; a 200-wide column needing 150 becomes 181 and
                        // the walk stops.
                        double remainder = requiredStretch - optimalStretch;
                        foreach (GridViewColumnHeader header in all)
                        {
                            if (header.Column != null)
                            {
                                CleanMyPCGridViewColumn gc;

                                if ((gc = header.Column as CleanMyPCGridViewColumn) == null || gc.AllowResizing)
                                {
                                    double headerRequiredWidth = GetHeaderRequiredWidth(header);

                                    if (headerRequiredWidth <= header.Column.ActualWidth - remainder)
                                    {
                                        header.Column.Width = header.Column.ActualWidth - remainder;
                                        break;
                                    }
                                    else
                                    {
                                        remainder -= (header.Column.ActualWidth - headerRequiredWidth);
                                        header.Column.Width = headerRequiredWidth;
                                    }
                                }
                            }
                        }
                    }
                    break;

                case ListsHelper.ColumnsAutoResizeMode.EqualSize:
                    // get visible headers
                    List<GridViewColumnHeader> visibleHeaders = new List<GridViewColumnHeader>();
                    if (gvhrpHeaderRow != null)
                    {
                        int count = VisualTreeHelper.GetChildrenCount(gvhrpHeaderRow);
                        for (int childIndex = 0; childIndex < count; childIndex++)
                        {
                            GridViewColumnHeader header = VisualTreeHelper.GetChild(gvhrpHeaderRow, childIndex) as GridViewColumnHeader;
                            if (header != null)
                            {
                                if (columns.IndexOf(header.Column) >= 0)
                                {
                                    visibleHeaders.Add(header);
                                }
                            }
                        }
                    }

                    // Detect all width
                    double usedWidth = 0;
                    List<GridViewColumn> resizableColumns = new List<GridViewColumn>();
                    for (int i = 0; i < columns.Count; i++)
                    {
                        usedWidth += columns[i].ActualWidth;
                        CleanMyPCGridViewColumn cleanMyPCColumn;
                        // Every column's width counts toward the used total, but only columns that
                        // allow resizing and are not the one just dragged share the leftover.
                        if (columns[i] != resizedColumn && ((cleanMyPCColumn = columns[i] as CleanMyPCGridViewColumn) == null || cleanMyPCColumn.AllowResizing))
                        {
                            resizableColumns.Add(columns[i]);
                        }
                    }
                    // account for margin on the right
                    double totalAvailable = svItemsScroller.ActualWidth - (svItemsScroller.ComputedVerticalScrollBarVisibility == Visibility.Collapsed ? 0 : _scrollbarWidth + 2) - usedWidth + 1;

                    // Example: 615 wide with the bar collapsed and three resizable 100-wide
                    // columns: 316 available, so about 105.33 each. A negative leftover shrinks
                    // the columns the same way. With no resizable columns the share is non-finite,
                    // but neither loop then uses it.
                    double expectedWidth = totalAvailable / resizableColumns.Count;

                    double remainder1 = 0;
                    // Walks from the second-to-last resizable column back to the first, adding the
                    // share to each. A column that would fall below its header's minimum is set to
                    // that minimum, and the excess goes into remainder1.
                    for (int i = resizableColumns.Count - 2; i >= 0; i--)
                    {
                        double reqHeaderWidth = GetHeaderRequiredWidth(visibleHeaders.Find(h => h.Column == resizableColumns[i]));
                        double adjustedWidth = resizableColumns[i].ActualWidth + expectedWidth;
                        if (adjustedWidth >= reqHeaderWidth)
                        {
                            resizableColumns[i].Width = adjustedWidth;
                        }
                        else
                        {
                            remainder1 += (reqHeaderWidth - adjustedWidth);
                            resizableColumns[i].Width = reqHeaderWidth;
                        }
                        totalAvailable -= expectedWidth;
                    }

                    if (resizableColumns.Count > 0)
                    {
                        // The last resizable column takes whatever leftover is not yet handed out
                        // rather than the share, so rounding ends up in one column. In the
                        // example, columns 1 and 0 each reach 205.33 and column 2 receives the
                        // remaining 105.33, also ending at 205.33.
                        int i = resizableColumns.Count - 1;
                        double reqHeaderWidth = GetHeaderRequiredWidth(visibleHeaders.Find(h => h.Column == resizableColumns[i]));
                        double adjustedWidth = resizableColumns[i].ActualWidth + totalAvailable;
                        if (adjustedWidth >= reqHeaderWidth)
                        {
                            resizableColumns[i].Width = adjustedWidth;
                            totalAvailable = 0;
                        }
                        else
                        {
                            remainder1 += (reqHeaderWidth - adjustedWidth);
                            totalAvailable -= reqHeaderWidth - columns[i].ActualWidth;
                            resizableColumns[i].Width = reqHeaderWidth;
                        }
                    }

                    // Any excess given to columns held at their minimum is then recovered from the
                    // resizable headers in visual order, each giving up width down to its own
                    // minimum until remainder1 is covered.
                    foreach (GridViewColumnHeader header in visibleHeaders)
                    {
                        if (header.Column != null)
                        {
                            if (resizableColumns.IndexOf(header.Column) >= 0)
                            {
                                CleanMyPCGridViewColumn gc;
                                if ((gc = header.Column as CleanMyPCGridViewColumn) == null || gc.AllowResizing)
                                {
                                    double headerRequiredWidth = GetHeaderRequiredWidth(header);

                                    if (headerRequiredWidth <= header.Column.ActualWidth - remainder1)
                                    {
                                        header.Column.Width = header.Column.ActualWidth - remainder1;
                                        break;
                                    }
                                    else
                                    {
                                        remainder1 -= (header.Column.ActualWidth - headerRequiredWidth);
                                        header.Column.Width = headerRequiredWidth;
                                    }
                                }
                            }
                        }
                    }
                    break;
            }
        }

        #region Auto size
        /// <summary>
        /// Runs when the header row loads and wires each generated header's left-button press to
        /// the sort-on-click handler. Each pass of the loop also applies an ascending sort on the
        /// LastRun property; Sort only reorders storage and does not call ShowItems. With no
        /// headers, neither happens.
        /// </summary>
        private void GenerateHandlers(object s, RoutedEventArgs e)
        {
            int count = VisualTreeHelper.GetChildrenCount(gvhrpHeaderRow);
            for (int childIndex = 0; childIndex < count; childIndex++)
            {
                GridViewColumnHeader header = VisualTreeHelper.GetChild(gvhrpHeaderRow, childIndex) as GridViewColumnHeader;
                if (header != null)
                {
                    header.MouseLeftButtonDown += new MouseButtonEventHandler(GridViewColumnHeader_Click);
                }
                bool bRet = this.Sort("LastRun", true);
            }
        }

        /// <summary>
        /// Delegates compare equal by target and method, so the newly created delegate removes the
        /// one added on Loaded. Headers generated after the row loaded were never wired, so there
        /// is nothing to remove for them.
        /// </summary>
        private void DestroyHandlers(object s, RoutedEventArgs e)
        {
            int count = VisualTreeHelper.GetChildrenCount(gvhrpHeaderRow);
            for (int childIndex = 0; childIndex < count; childIndex++)
            {
                GridViewColumnHeader header = VisualTreeHelper.GetChild(gvhrpHeaderRow, childIndex) as GridViewColumnHeader;
                if (header != null)
                {
                    header.MouseLeftButtonDown -= new MouseButtonEventHandler(GridViewColumnHeader_Click);
                }
            }
        }
        #endregion
    }
}
