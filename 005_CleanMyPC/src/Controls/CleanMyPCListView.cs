/*
 * Shows a flat list of data items as rows of a fixed height, using SelectedItemHeight for selected
 * rows, under a row of GridView column headers. Data flows from ItemsSource through an optional
 * filter into Items, then into one container per data item in itemContainersStorage, reused from a
 * cache and optionally sorted by reflection on a named property. ShowItems puts only the rows near
 * the viewport into the template's panel, between two spacer elements whose heights stand for the
 * rows above and below. Selection is tracked through SelectedItem and the OnChild callbacks, and
 * keyboard and mouse input raise the public events. Column widths are clamped or shared out on
 * header drags according to ColumnsAutoResize. OnApplyTemplate must run first, because until then
 * ShowItems and DrawBackground return without doing anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Documents;
using System.Windows.Threading;
using System.Windows.Media.Animation;

namespace CleanMyPC.Controls {
    /// <summary>
    /// Custom list view that uses predefined dimensions for objects from its
    /// source and do not requires dynamically generated containers and extra
    /// properties to be filled for each item from the list.
    /// </summary>
    public class CleanMyPCListView : Control {
        /// <summary>
        /// Replica of the framework property on ItemsControl class
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
               DependencyProperty.Register(
                  nameof(ItemsSource),
                  typeof(IEnumerable),
                  typeof(CleanMyPCListView),
                  new FrameworkPropertyMetadata((IEnumerable)null, new PropertyChangedCallback(OnItemsSourceChanged)));

        /// <summary>
        /// 
        /// </summary>
        public static readonly DependencyProperty ItemsProperty =
            DependencyProperty.Register(
                "Items",
                typeof(List<Object>),
                typeof(CleanMyPCListView),
                new FrameworkPropertyMetadata(null,
                    new PropertyChangedCallback(OnItemsChanged)));

        /// <summary>
        /// Identifies the Columns dependency property.
        /// </summary>
        public static readonly DependencyProperty ColumnsProperty =
            DependencyProperty.Register(
                "Columns",
                typeof(GridViewColumnCollection),
                typeof(CleanMyPCListView),
                new FrameworkPropertyMetadata(new GridViewColumnCollection(),
                    new PropertyChangedCallback(OnColumnsChanged)));

        /// <summary>
        /// Identifies the AlternatingBackground dependency property.
        /// </summary>
        public static readonly DependencyProperty AlternatingBackgroundProperty =
            DependencyProperty.Register(
                "AlternatingBackground",
                typeof(Brush),
                typeof(CleanMyPCListView),
                new FrameworkPropertyMetadata(null,
                    new PropertyChangedCallback(OnAlternatingBackgroundChanged)));

        /// <summary>
        /// 
        /// </summary>
        public static readonly DependencyProperty ItemContainerStyleProperty =
            DependencyProperty.Register(
                "ItemContainerStyle",
                typeof(Style),
                typeof(CleanMyPCListView),
                new FrameworkPropertyMetadata(null,
                    new PropertyChangedCallback(OnItemContainerStyleChanged)));

        /// <summary>
        /// 
        /// </summary>
        public static readonly DependencyProperty ItemTemplateProperty =
            DependencyProperty.Register(
                "ItemTemplate",
                typeof(DataTemplate),
                typeof(CleanMyPCListView),
                new FrameworkPropertyMetadata(null,
                    new PropertyChangedCallback(OnItemTemplateChanged)));

        /// <summary>
        /// 
        /// </summary>
        public static readonly DependencyProperty ItemHeightProperty =
            DependencyProperty.Register(
                "ItemHeight",
                typeof(double),
                typeof(CleanMyPCListView),
                new UIPropertyMetadata(48d));

        /// <summary>
        /// 
        /// </summary>
        public static readonly DependencyProperty SelectedItemHeightProperty =
            DependencyProperty.Register(
                "SelectedItemHeight",
                typeof(double),
                typeof(CleanMyPCListView),
                new UIPropertyMetadata(48d));

        /// <summary>
        /// 
        /// </summary>
        public static readonly DependencyProperty ColumnsAutoResizeProperty =
            DependencyProperty.Register(
                "ColumnsAutoResize",
                typeof(ListsHelper.ColumnsAutoResizeMode),
                typeof(CleanMyPCListView),
                new UIPropertyMetadata(ListsHelper.ColumnsAutoResizeMode.None));

        /// <summary>
        /// 
        /// </summary>
        public static readonly DependencyProperty StretchedColumnIndexProperty =
            DependencyProperty.Register(
                "StretchedColumnIndex",
                typeof(int),
                typeof(CleanMyPCListView),
                new UIPropertyMetadata(1));

        // Little hack for getting the scrollbar width
        private static int _scrollbarWidth = 13;

        /// <summary>
        /// Template part found in OnApplyTemplate. Its VerticalOffset and ViewportHeight decide
        /// which rows are realized, and its widths bound the column sizes. ShowItems and
        /// DrawBackground return early while it is null.
        /// </summary>
        private ScrollViewer svItemsScroller;
        /// <summary>
        /// Template panel whose children keep a fixed layout: index 0 is HiddenItemsOnTop, the last
        /// index is HiddenItemsOnBottom, and realized row containers sit between them in list
        /// order. ShowItems counts its indexes on that layout, so nothing else may be added to this
        /// panel.
        /// </summary>
        private Panel pItemsPanel;
        /// <summary>
        /// Header presenter whose visual children are the GridViewColumnHeader elements. It is
        /// searched to measure header content, to find the header of a given column and to attach
        /// the sort click handlers.
        /// </summary>
        private GridViewHeaderRowPresenter gvhrpHeaderRow;
        /// <summary>
        /// Ordered containers for the current Items, after filtering and sorting. Virtualization,
        /// height sums, keyboard moves, deletion and selection all index into this list. It is
        /// rebuilt from scratch on every source or collection change.
        /// </summary>
        private List<CleanMyPCListViewItem> itemContainersStorage = null;
        /// <summary>
        /// Keeps containers across rebuilds so the same data item, matched by reference, gets the
        /// same container back. It is discarded only when ItemsSource is replaced by a different
        /// object, after its bindings are cleared.
        /// </summary>
        private List<CleanMyPCListViewItem> itemContainersStorageCache = null;

        // Used in virtualization
        private FrameworkElement HiddenItemsOnTop = new FrameworkElement() { Height = 0 };

        /// <summary>
        /// HiddenItemsOnTop and this element are empty spacers. ShowItems sets their heights to the
        /// space taken by unrendered rows above and below, so the panel's total height equals the
        /// full list height and the scrollbar stays stable while only a window of rows is realized.
        /// </summary>
        private FrameworkElement HiddenItemsOnBottom = new FrameworkElement() { Height = 0 };

        /// <summary>
        /// Public field, not a dependency property. OnChildIsSelectedChanged sets it when a
        /// container turns selected and clears it when any container turns unselected, while the
        /// click handlers assign it directly without touching IsSelected.
        /// </summary>
        public CleanMyPCListViewItem SelectedItem = null;

        #region Events

        /// <summary>
        /// 
        /// </summary>
        public event EventHandler<DeleteEventArgs> DeleteItemsInvoked;

        /// <summary>
        /// 
        /// </summary>
        public event Action<CleanMyPCListViewItem> EnterItemInvoked;

        /// <summary>
        /// 
        /// </summary>
        public event Action<CleanMyPCListViewItem> SpaceItemInvoked;

        /// <summary>
        /// 
        /// </summary>
        public event Action<CleanMyPCListViewItem> ClickInvoked;

        /// <summary>
        /// 
        /// </summary>
        public event Action<CleanMyPCListViewItem> DoubleClickInvoked;

        /// <summary>
        /// 
        /// </summary>
        public event EventHandler<ItemMouseUpEventArgs> MouseRightUpInvoked;

        #endregion Events

        /// <summary>
        /// 
        /// </summary>
        public class DeleteEventArgs : EventArgs {
            /// <summary>
            /// 
            /// </summary>
            public DeleteEventArgs(bool justDelete) {
                // Carries the flag given to DoDeleteOrBlackList. The Back and Delete keys both
                // pass false.
                JustDelete = justDelete;
            }

            /// <summary>
            ///
            /// </summary>
            public bool JustDelete { get; set; }
        }

        /// <summary>
        /// Pairs the container under the pointer with the original mouse arguments for
        /// MouseRightUpInvoked, which OnChildMouseRightButtonUp raises.
        /// </summary>
        public class ItemMouseUpEventArgs : EventArgs {
            public ItemMouseUpEventArgs(CleanMyPCListViewItem item, MouseButtonEventArgs e) {
                Item = item;
                // The this qualifier is needed because the property shares its name with the
                // constructor parameter.
                this.e = e;
            }

            public CleanMyPCListViewItem Item { get; set; }

            public MouseButtonEventArgs e { get; set; }
        }

        #region Constructors
        /// <summary>
        /// 
        /// </summary>
        static CleanMyPCListView() {
            // Makes WPF look up the implicit style keyed by this type. That style supplies the
            // template holding the named parts OnApplyTemplate searches for.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CleanMyPCListView),
                new FrameworkPropertyMetadata(typeof(CleanMyPCListView)));
        }

        /// <summary>
        /// 
        /// </summary>
        public CleanMyPCListView() {
            // Defaults to true, so the Space key raises SpaceItemInvoked unless a caller turns it
            // off.
            CanCheckUncheck = true;
            // Passing true as the last argument receives Thumb drag events from the column header
            // grippers even after a header has marked them handled. DragDelta and DragCompleted
            // depend on that to see every resize step.
            this.AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler(DragDelta), true);
            this.AddHandler(Thumb.DragCompletedEvent, new DragCompletedEventHandler(DragCompleted), true);
            // Every double click in the control arrives here. DragDoubleClicked then keeps only
            // those that land on a header gripper.
            this.AddHandler(CleanMyPCListView.MouseDoubleClickEvent, new MouseButtonEventHandler(DragDoubleClicked), true);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// 
        /// </summary>
        public override void OnApplyTemplate() {
            // The template must contain the parts named below. The scroller is used at once
            // without a null check, so a template without it stops here.
            base.OnApplyTemplate();

            // Listening to ScrollChanged drives virtualization and column fitting, since this
            // control gets no container generation from an ItemsControl.
            svItemsScroller = Template.FindName("svItemsScroller", this) as ScrollViewer;
            svItemsScroller.ScrollChanged += new ScrollChangedEventHandler(svItemsScroller_ScrollChanged);

            // The two spacers are added first so that they become children 0 and 1. ShowItems then
            // inserts rows between them and keeps them at both ends.
            pItemsPanel = Template.FindName("pItemsPanel", this) as Panel;
            if (pItemsPanel != null) {
                int hidtIndex = pItemsPanel.Children.Add(HiddenItemsOnTop);
                int hidbIndex = pItemsPanel.Children.Add(HiddenItemsOnBottom);
            }

            // Search the GridViewHeaderRowPresenter used for the header of the columns
            // In order to collect all the information needed related to the column widths
            // Cannot use a binding to avoid flickering
            gvhrpHeaderRow = Template.FindName("gvhrpHeaderRow", this) as GridViewHeaderRowPresenter;

            // Loaded attaches the sort click handler to each header and Unloaded detaches it, so
            // the handlers follow the header row's lifetime.
            gvhrpHeaderRow.Loaded += gvhrpHeaderRow_Loaded;
            gvhrpHeaderRow.Unloaded += gvhrpHeaderRow_Unloaded;

            // Background and AlternatingBackground changes made before the template existed hit
            // DrawBackground's early return, so the stripes are drawn once here.
            DrawBackground();
        }

        /// <summary>
        /// A vertical scroll or a change of viewport height alters which rows are in range, so the
        /// rows are realized again. A change of viewport width only re-fits the columns.
        /// </summary>
        private void svItemsScroller_ScrollChanged(object sender, ScrollChangedEventArgs e) {
            if (e.ViewportHeightChange != 0 || e.VerticalChange != 0) {
                ShowItems();
            }

            if (e.ViewportWidthChange != 0) {
                UpdateColumnsSize();
            }
        }

        #region Properties

        /// <summary>
        /// Defaults to false, so Back, Delete and DoDeleteOrBlackList do nothing until a caller
        /// enables deletion.
        /// </summary>
        public bool CanDeleteFromList { get; set; }

        public bool CanCheckUncheck { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public IEnumerable ItemsSource {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// 
        /// </summary>
        public List<Object> Items {
            // Holds the filtered snapshot of ItemsSource. OnItemsSourceChanged always assigns a
            // new list, so the property's change callback fires on every rebuild.
            get { return (List<Object>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        /// <summary>
        /// 
        /// </summary>
        public GridViewColumnCollection Columns {
            get { return (GridViewColumnCollection)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        /// <summary>
        /// 
        /// </summary>
        public Brush AlternatingBackground {
            get { return (Brush)GetValue(AlternatingBackgroundProperty); }
            set { SetValue(AlternatingBackgroundProperty, value); }
        }

        /// <summary>
        /// 
        /// </summary>
        public Style ItemContainerStyle {
            get { return (Style)GetValue(ItemContainerStyleProperty); }
            set { SetValue(ItemContainerStyleProperty, value); }
        }

        /// <summary>
        /// 
        /// </summary>
        public DataTemplate ItemTemplate {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        /// <summary>
        /// 
        /// </summary>
        public double ItemHeight {
            // Height in device-independent units of an unselected row, 48 by default. It is also
            // the unit of the virtualization buffer and the height of one background stripe.
            get { return (double)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }

        /// <summary>
        /// 
        /// </summary>
        public double SelectedItemHeight {
            // Height used for a selected row in every height sum, so selecting a row can change
            // the total height and the rows' positions.
            get { return (double)GetValue(SelectedItemHeightProperty); }
            set { SetValue(SelectedItemHeightProperty, value); }
        }

        /// <summary>
        /// 
        /// </summary>
        public ListsHelper.ColumnsAutoResizeMode ColumnsAutoResize {
            get { return (ListsHelper.ColumnsAutoResizeMode)GetValue(ColumnsAutoResizeProperty); }
            set { SetValue(ColumnsAutoResizeProperty, value); }
        }

        /// <summary>
        /// 
        /// </summary>
        public int StretchedColumnIndex {
            // Index into Columns of the column that takes the remaining width in StretchOne mode,
            // 1 by default. It must point at an existing column, because it is used as a list
            // index directly.
            get { return (int)GetValue(StretchedColumnIndexProperty); }
            set { SetValue(StretchedColumnIndexProperty, value); }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        protected virtual void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue) {
            // Detach the event handler from the old collection.
            if (oldValue != newValue) {
                // This runs only when the source object itself changes. Each cached container has
                // its bindings cleared and the cache is dropped, because no container for an old
                // data item is needed again.
                if (itemContainersStorageCache != null) {
                    for (int i = 0; i < itemContainersStorageCache.Count; i++) {
                        BindingOperations.ClearAllBindings(itemContainersStorageCache[i]);
                    }
                    itemContainersStorageCache.Clear();
                }
                itemContainersStorageCache = new List<CleanMyPCListViewItem>();

                // A new source loses the selection and returns to the top. When old and new are
                // the same collection, the caller has already dealt with the selection and the
                // scroll position is kept.
                SelectedItem = null;

                if (svItemsScroller != null) {
                    svItemsScroller.ScrollToTop();
                }
            }

            // The ordered list is rebuilt on every call. Containers come back from the cache in
            // GenerateViewableItems, so a collection change reuses the existing containers.
            if (itemContainersStorage != null) {
                itemContainersStorage.Clear();
            }
            itemContainersStorage = new List<CleanMyPCListViewItem>();

            // The source is enumerated by hand, with the enumerator disposed in finally as a
            // foreach would do. The filter decides which items stay, and a null filter keeps them
            // all.
            List<object> newItems = new List<object>();
            if (newValue != null) {
                IEnumerator itemsSource = newValue.GetEnumerator();
                try {
                    while (itemsSource.MoveNext()) {
                        object val = itemsSource.Current;
                        if (filterCriterion == null || filterCriterion(val)) {
                            newItems.Add(val);
                        }
                    }
                } finally {
                    (itemsSource as IDisposable)?.Dispose();
                }
            }
            // A fresh list never equals the previous value, so OnItemsChanged always runs and
            // generates, sorts and shows the containers.
            this.Items = newItems;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void updatableChildCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            // Deselect previous selection
            if ((e.OldItems != null && e.OldItems.Count > 0) || e.Action == NotifyCollectionChangedAction.Reset) {
                // A removal or a reset may take away the selected item, so the selection is
                // dropped before the rebuild. Additions alone keep the current selection.
                if (SelectedItem != null) {
                    SelectedItem.IsSelected = false;
                    SelectedItem = null;
                }
            }

            // Passing the same collection as old and new skips the cache reset, selection reset
            // and scroll to top in OnItemsSourceChanged, so only Items and the containers are
            // rebuilt.
            IEnumerable src = this.ItemsSource;
            // Pass old and new values collections to the handler.
            OnItemsSourceChanged(src, src);
        }

        /// <summary>
        /// Predicate applied to each data item when Items is built from ItemsSource. Null means
        /// every item is shown.
        /// </summary>
        System.Predicate<object> filterCriterion;

        /// <summary>
        /// Stores the predicate and then acts as if the source had been reset: the selection is
        /// cleared and Items is rebuilt from ItemsSource with the new filter, keeping the cache and
        /// the scroll offset. Passing null shows every item again.
        /// </summary>
        public void Filter(System.Predicate<object> criterion) {
            filterCriterion = criterion;

            updatableChildCollection_CollectionChanged(this,
                new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        protected virtual void OnItemsChanged(List<Object> oldValue, List<Object> newValue) {
            // A null list skips container generation, but ShowItems still runs so the panel
            // matches whatever itemContainersStorage now holds.
            if (newValue != null) {
                this.GenerateViewableItems();
            }
            this.ShowItems();
        }

        /// <summary>
        /// Name of the data item property last sorted on. Null or empty means insertion order, and
        /// GenerateViewableItems sorts again on it after every rebuild so the order survives
        /// refreshes.
        /// </summary>
        private string _sortExpression;
        private bool _sortAscending = true;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        void OnAlternatingBackgroundChanged(Brush oldValue, Brush newValue) {
            // The stripes are baked into a bitmap, so a new brush takes effect only after the tile
            // is drawn again.
            DrawBackground();
        }

        /// <summary>
        /// 
        /// </summary>
        protected virtual void DrawBackground() {
            // Nothing to paint onto before the template is applied.
            if (svItemsScroller == null || pItemsPanel == null) {
                return;
            }

            double itHeight = ItemHeight;

            // Used the code bellow to draw the alternating background instead of
            // ListBox's implementation.
            DrawingVisual visual = new DrawingVisual();
            // Draws one row with Background and the row below it with AlternatingBackground into a
            // visual 2 units wide. This pair becomes the repeating tile.
            using (DrawingContext context = visual.RenderOpen()) {
                // Sets the background of the items panel.
                context.DrawRectangle(Background,
                    null,
                    new Rect(new Size(2, itHeight)));

                // Sets the alternating background.
                context.DrawRectangle(AlternatingBackground,
                    null,
                    new Rect(new Point(0, itHeight), new Size(2, itHeight)));
            }

            // At 96 DPI one pixel is one device-independent unit. With ItemHeight 48 the bitmap is
            // 2 by 96 pixels, and the cast to int truncates a fractional height.
            RenderTargetBitmap bmp = new RenderTargetBitmap(2, (int)(2 * itHeight), 96, 96, PixelFormats.Pbgra32);
            bmp.Render(visual);
            // A frozen bitmap cannot change and can be shared by the render thread without
            // copying.
            if (bmp.CanFreeze)
                bmp.Freeze();

            // An absolute Viewport of 2 by two row heights repeats the two-row tile down the panel
            // from its top edge, so each stripe is one ItemHeight tall. Fill stretches the 2-unit
            // width across the whole panel.
            ImageBrush brush = new ImageBrush(bmp);
            brush.TileMode = System.Windows.Media.TileMode.Tile;
            brush.Stretch = System.Windows.Media.Stretch.Fill;
            brush.Viewport = new Rect(0, 0, 2, 2 * itHeight);
            brush.ViewportUnits = BrushMappingMode.Absolute;

            // Painting the panel rather than each row keeps the stripes in place while rows are
            // added or removed by virtualization.
            pItemsPanel.Background = brush;
        }

        /// <summary>
        /// 
        /// </summary>
        private void GenerateViewableItems() {
            // The caller has just cleared itemContainersStorage, so the containers for Items are
            // appended in Items order and the last sort is applied again.
            List<Object> strings = this.Items;

            this.itemContainersStorage.AddRange(this.GenerateViewableItems(strings, null));
            bool res = Sort(_sortExpression, _sortAscending);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="itemsCollection"></param>
        /// <returns></returns>
        IEnumerable<CleanMyPCListViewItem> GenerateViewableItems(IEnumerable itemsCollection, CleanMyPCTreeListViewItem parent) {
            // Iterator method that yields one container per item, in order. Nothing runs until
            // AddRange enumerates it, and a null collection yields nothing.
            if (itemsCollection != null) {
                foreach (Object item in itemsCollection) {
                    // Try to find existing container
                    CleanMyPCListViewItem tmp = itemContainersStorageCache.Find(tlvi => tlvi.DataItem == item);
                    if (tmp == null) {
                        Type type = item.GetType();
                        // A new container is remembered in the cache so later rebuilds reuse it.
                        tmp = new CleanMyPCListViewItem(item, this);
                        itemContainersStorageCache.Add(tmp);
                    }

                    yield return tmp;
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void ShowItems() {
            // Nothing can be placed before the template is applied, while the viewport has no
            // height yet because layout has not run, or before any source has been set.
            if (this.svItemsScroller == null || pItemsPanel == null || svItemsScroller.ViewportHeight == 0 || itemContainersStorage == null) {
                return;
            }

            // Sum of all row heights, with selected rows counted at SelectedItemHeight.
            double itemsHeight = ComputeItemsHeight();

            double itHeight = ItemHeight;
            // Whole rows scrolled past minus 3 buffer rows, in multiples of ItemHeight and never
            // below 0. With ItemHeight 48, offset 500, viewport 400 and 100 rows (4800 tall), the
            // top is (10-3)*48 = 336 and the bottom is (floor(3900/48)-3)*48 = 78*48 = 3744.
            double topSpaceHeight = Math.Max((Math.Floor(svItemsScroller.VerticalOffset / itHeight) - 3) * itHeight, 0);
            double bottomSpaceHeight = Math.Max((Math.Floor((itemsHeight - svItemsScroller.VerticalOffset - svItemsScroller.ViewportHeight) / itHeight) - 3) * itHeight, 0);

            // In that example the spacers take 336 and 3744 units, leaving 720 units, or 15 rows,
            // to render, so the panel stays 4800 tall.
            HiddenItemsOnTop.Height = topSpaceHeight;
            HiddenItemsOnBottom.Height = bottomSpaceHeight;

            // Rows whose accumulated top lies in the span between the two spacers, here the span
            // from 336 to 1056.
            List<CleanMyPCListViewItem> visibleItems = GetVisibleItems(topSpaceHeight, itemsHeight - bottomSpaceHeight);

            // Search common elements in visible items and already rendered ones
            // in order to not render from scratch all items

            int visOrderMiddle = -1;
            // Rather than clearing the panel, this looks for a run of containers that are both
            // rendered and wanted in the same order. It takes a middle item as pivot, finds it in
            // the other sequence and walks outwards while the two sequences agree. The vis
            // counters index visibleItems, the ren counters index panel children, and -1 means not
            // found.
            int renOrderMiddle = -1;
            int visOrderCountUp = -1;
            int renOrderCountUp = -1;
            int visOrderCountDown = -1;
            int renOrderCountDown = -1;

            if (visibleItems.Count > 0) {
                if (pItemsPanel.Children.Count > 2) {
                    // When at least as many rows are wanted as are rendered, the pivot is the
                    // middle of visibleItems, searched among the panel children.
                    if (visibleItems.Count >= (pItemsPanel.Children.Count - 2)) {
                        visOrderMiddle = visibleItems.Count / 2;
                        renOrderMiddle = pItemsPanel.Children.IndexOf(visibleItems[visOrderMiddle]);
                        if (renOrderMiddle >= 0) {
                            // Search for common elements in previous and next sequences
                            visOrderCountUp = visOrderMiddle - 1;
                            renOrderCountUp = renOrderMiddle - 1;
                            // The upward walk stops at child 1, because child 0 is the top spacer.
                            while (renOrderCountUp >= 1 && visOrderCountUp >= 0) {
                                if (visibleItems[visOrderCountUp] != pItemsPanel.Children[renOrderCountUp]) {
                                    break;
                                }
                                visOrderCountUp--;
                                renOrderCountUp--;
                            }
                            // The loop ends one step past the last match, so both counters step
                            // back onto the first matching pair.
                            visOrderCountUp++;
                            renOrderCountUp++;

                            visOrderCountDown = visOrderMiddle + 1;
                            renOrderCountDown = renOrderMiddle + 1;
                            // The downward walk stops before the last child, the bottom spacer,
                            // and at the end of visibleItems.
                            while (renOrderCountDown < (pItemsPanel.Children.Count - 1) && visOrderCountDown < visibleItems.Count) {
                                if (visibleItems[visOrderCountDown] != pItemsPanel.Children[renOrderCountDown]) {
                                    break;
                                }
                                visOrderCountDown++;
                                renOrderCountDown++;
                            }
                            visOrderCountDown--;
                            renOrderCountDown--;
                        }

                        // If none common items were founded then rendering from scratch
                        if (visOrderCountDown - visOrderCountUp <= 1) {
                            // A run of fewer than three items counts as no match, and so does a
                            // pivot that was not found, where the counters are still equal. Both
                            // cases rebuild from scratch.
                            visOrderMiddle = -1;
                        }
                    } else {
                        // When fewer rows are wanted than are rendered, the pivot is taken from
                        // the panel near the middle of its rows and searched in visibleItems. Here
                        // visOrderMiddle holds a panel index and renOrderMiddle a visibleItems
                        // index, while the up and down counters keep the meanings they have in the
                        // other branch.
                        visOrderMiddle = (pItemsPanel.Children.Count - 2) / 2;
                        renOrderMiddle = visibleItems.IndexOf(pItemsPanel.Children[visOrderMiddle] as CleanMyPCListViewItem);

                        if (renOrderMiddle >= 0) {
                            // Search for common elements in previous and next sequences
                            visOrderCountUp = renOrderMiddle - 1;
                            renOrderCountUp = visOrderMiddle - 1;
                            while (renOrderCountUp >= 1 && visOrderCountUp >= 0) {
                                if (visibleItems[visOrderCountUp] != pItemsPanel.Children[renOrderCountUp]) {
                                    break;
                                }
                                visOrderCountUp--;
                                renOrderCountUp--;
                            }
                            visOrderCountUp++;
                            renOrderCountUp++;

                            visOrderCountDown = renOrderMiddle + 1;
                            renOrderCountDown = visOrderMiddle + 1;
                            while (renOrderCountDown < (pItemsPanel.Children.Count - 1) && visOrderCountDown < visibleItems.Count) {
                                if (visibleItems[visOrderCountDown] != pItemsPanel.Children[renOrderCountDown]) {
                                    break;
                                }
                                visOrderCountDown++;
                                renOrderCountDown++;
                            }
                            visOrderCountDown--;
                            renOrderCountDown--;
                        }

                        // If none common items were founded then rendering from scratch
                        if (visOrderCountDown - visOrderCountUp <= 1) {
                            visOrderMiddle = -1;
                        }
                    }
                }
            }

            // Keeps the matched run and edits around it. Example: children [top,A,B,C,D,bottom]
            // and wanted [B,C,D,E]. The pivot D gives a run from B to D, so A is removed, nothing
            // goes before B, and E is inserted before the bottom spacer, giving
            // [top,B,C,D,E,bottom].
            if (visOrderMiddle >= 0 && renOrderMiddle >= 0) {
                // Optimize painting by clearing common elements between visibleItems and Panel.Children
                int lastKidIndex = pItemsPanel.Children.Count - 1;
                if (renOrderCountUp > 1) {
                    // Removes the rendered rows in front of the run, from child 1 up to the row
                    // before the run's first child.
                    pItemsPanel.Children.RemoveRange(1, renOrderCountUp - 1);
                }

                int firstKidIndex = pItemsPanel.Children.Count - 1;
                // That removal shifted every later child left by the number removed, and
                // firstKidIndex minus lastKidIndex is that negative count, so the run's last index
                // is corrected.
                renOrderCountDown += firstKidIndex - lastKidIndex;
                if (renOrderCountDown < (pItemsPanel.Children.Count - 2)) {
                    // Removes the rendered rows after the run, stopping before the bottom spacer.
                    pItemsPanel.Children.RemoveRange(renOrderCountDown + 1, pItemsPanel.Children.Count - renOrderCountDown - 2);
                }

                // Inserting - in order to preserve the rendering order (1 2 3 4 5 6 ... - makes nicer representation)
                //             the leading elements are inserted from 1 to "visOrderCountUp"
                for (int i = 0; i < visOrderCountUp; i++) {
                    // Wanted rows in front of the run go in from child 1 onwards in list order, so
                    // the panel stacks them in the same order as the list.
                    pItemsPanel.Children.Insert(i + 1, visibleItems[i]);
                }

                // The bottom spacer's index after the insertions. Wanted rows after the run are
                // inserted before it, one after another.
                firstKidIndex = pItemsPanel.Children.Count - 1;

                // and the ending elements are inserted from "visOrderCountDown" to "visibleItems.Count"
                int insPos = 0;
                for (int i = visOrderCountDown + 1; i < visibleItems.Count; i++) {
                    pItemsPanel.Children.Insert(insPos + firstKidIndex, visibleItems[i]);
                    insPos++;
                }
            } else {
                // Otherwise render from scratch
                // Clear all Presenter's chidren elements except the first and last ones
                pItemsPanel.Children.RemoveRange(1, pItemsPanel.Children.Count - 2);

                for (int i = 0; i < visibleItems.Count; i++) {
                    pItemsPanel.Children.Insert(i + 1, visibleItems[i]);
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="topSpaceHeight"></param>
        /// <param name="topSpaceAndVisibleSpaceHeight"></param>
        /// <returns></returns>
        private List<CleanMyPCListViewItem> GetVisibleItems(double topSpaceHeight, double topSpaceAndVisibleSpaceHeight) {
            // Skips containers until their summed heights reach the top spacer height. With rows
            // of ItemHeight that lands exactly on a row boundary, since the top spacer is a
            // multiple of ItemHeight.
            double itemsHeight = 0;
            int i = 0;
            while (i < this.itemContainersStorage.Count && itemsHeight < topSpaceHeight) {
                itemsHeight += this.GetItemHeight(this.itemContainersStorage[i]);
                i++;
            }

            // The capacity is only a size hint taken from the end bound. The loop adds rows until
            // the running height reaches the end bound or the list runs out.
            List<CleanMyPCListViewItem> visibleItems = new List<CleanMyPCListViewItem>((int)(topSpaceAndVisibleSpaceHeight / ItemHeight));
            while (i < this.itemContainersStorage.Count && itemsHeight < topSpaceAndVisibleSpaceHeight) {
                itemsHeight += this.GetItemHeight(this.itemContainersStorage[i]);
                visibleItems.Add(this.itemContainersStorage[i]);
                i++;
            }

            return visibleItems;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        private double ComputeItemsHeight() {
            // Total height of all rows. It is 0 for an empty list.
            return ComputeFirstNItemsHeight(this.itemContainersStorage.Count);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        private double ComputeFirstNItemsHeight(int n) {
            // Sums the heights of the first n containers, so for a row's index it gives that row's
            // top offset. An n beyond the list is capped at the count, and 0 or a negative n gives
            // 0.
            double itemsHeight = 0;
            int i = 0;

            while (i < n && i < this.itemContainersStorage.Count) {
                itemsHeight += this.GetItemHeight(this.itemContainersStorage[i]);
                i++;
            }

            return itemsHeight;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private double GetItemHeight(CleanMyPCListViewItem item) {
            // The selection alone decides the height. This is why ShowItems needs a fresh pass
            // after the selection changes.
            if (item.IsSelected) {
                return SelectedItemHeight;
            }
            return ItemHeight;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnGotFocus(RoutedEventArgs e) {
            base.OnGotFocus(e);

            // Focus with nothing selected selects the first row, so keyboard navigation has a
            // starting point. An empty list keeps the selection empty.
            if (this.SelectedItem == null) {
                if (itemContainersStorage != null) {
                    if (itemContainersStorage.Count > 0) {
                        itemContainersStorage[0].IsSelected = true;
                    }
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewKeyDown(KeyEventArgs e) {
            // The preview event runs before the inner ScrollViewer handles the key, so arrow keys
            // and Space reach the selection logic first.
            base.OnPreviewKeyDown(e);

            switch (e.Key) {
                // Back and Delete both go through DoDeleteOrBlackList with justDelete false.
                case Key.Back:
                    DoDeleteOrBlackList(false);
                    break;
                case Key.Enter:
                    if (SelectedItem != null) {
                        if (EnterItemInvoked != null) {
                            EnterItemInvoked(SelectedItem);
                        }
                    }
                    break;
                case Key.Space:
                    // Marked handled even when no event is raised, so Space never scrolls the
                    // view.
                    if (CanCheckUncheck && SelectedItem != null && SpaceItemInvoked != null) {
                        SpaceItemInvoked(SelectedItem);
                    }
                    e.Handled = true;
                    break;
                // Moves the selection one row down in list order and scrolls it into view. On the
                // last row it only keeps that row visible. The key stays unhandled when nothing is
                // selected, so it then scrolls as usual.
                case Key.Down:
                    if (this.SelectedItem != null) {
                        int index = this.itemContainersStorage.IndexOf(this.SelectedItem);
                        // If SelectedItem is not in the list, IndexOf gives -1 and the first row
                        // is selected.
                        if (index < (this.itemContainersStorage.Count - 1)) {
                            CleanMyPCListViewItem old = this.SelectedItem;
                            CleanMyPCListViewItem newItem = this.itemContainersStorage[index + 1];

                            // The old row is deselected before the new one is selected.
                            // OnChildIsSelectedChanged clears SelectedItem on any deselect, so the
                            // reverse order would end with it null.
                            old.IsSelected = false;
                            newItem.IsSelected = true;

                            this.MakeVisible(newItem);
                        } else {
                            this.MakeVisible(this.SelectedItem);
                        }

                        e.Handled = true;
                    }
                    break;

                case Key.Up:
                    if (this.SelectedItem != null) {
                        int index = this.itemContainersStorage.IndexOf(this.SelectedItem);
                        // Mirror of the Down case: at the first row the selection stays where it
                        // is and is only kept visible.
                        if (index > 0) {
                            CleanMyPCListViewItem old = this.SelectedItem;
                            CleanMyPCListViewItem newItem = this.itemContainersStorage[index - 1];

                            old.IsSelected = false;
                            newItem.IsSelected = true;

                            this.MakeVisible(newItem);
                        } else {
                            this.MakeVisible(this.SelectedItem);
                        }

                        e.Handled = true;
                    }
                    break;

                // Left and Right are swallowed so the row area never scrolls sideways from the
                // keyboard.
                case Key.Left:
                    e.Handled = true;
                    break;

                case Key.Right:
                    e.Handled = true;
                    break;

                case Key.Delete:
                    DoDeleteOrBlackList(false);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="item"></param>
        public void MakeVisible(CleanMyPCListViewItem item) {
            // A row that is not in the panel has no layout position, so its top is computed from
            // the heights of the rows before it. Example: ItemHeight 48, index 30, offset 0,
            // viewport 400 gives top 1440, which is below the view, so the offset becomes
            // 1440+48-400 = 1088. A row above the view is scrolled to its top edge.
            if (this.IsItemVrtualized(item)) {
                int index = this.itemContainersStorage.IndexOf(item);
                double topSpaceHeight = this.ComputeFirstNItemsHeight(index);
                double visibleSpaceHeight = this.GetItemHeight(item);

                if (topSpaceHeight > (svItemsScroller.VerticalOffset + svItemsScroller.ViewportHeight)) {
                    svItemsScroller.ScrollToVerticalOffset((topSpaceHeight + visibleSpaceHeight) - svItemsScroller.ViewportHeight);
                } else if ((topSpaceHeight + visibleSpaceHeight) < svItemsScroller.VerticalOffset) {
                    svItemsScroller.ScrollToVerticalOffset(topSpaceHeight);
                }
            }

            // For a row already in the panel, WPF's own BringIntoView scrolls just enough to show
            // it.
            item.BringIntoView();
        }

        public void DoDeleteOrBlackList(bool justDelete) {
            // Nothing happens unless deletion is enabled and a handler is attached.
            if (CanDeleteFromList) {
            if (DeleteItemsInvoked != null) {
                int index = -1;

                // The index to select after deletion is recorded first. If the last row is
                // selected, its predecessor is used. With one row or no selection the index stays
                // -1 and nothing is selected afterwards.
                if (this.itemContainersStorage.Count > 1 && this.SelectedItem != null) {
                    index = this.itemContainersStorage.IndexOf(this.SelectedItem);
                    if (index == this.itemContainersStorage.Count - 1) {
                        index--;
                    }
                }

                // The handler is expected to remove the items itself, usually by changing the
                // source, which rebuilds itemContainersStorage before the reselect below.
                DeleteItemsInvoked(this, new DeleteEventArgs(justDelete));

                if (index != -1 && this.itemContainersStorage.Count > 0) {
                    if (this.SelectedItem != null) {
                        this.SelectedItem.IsSelected = false;
                    }

                    // The recorded index is capped to the new count. Example: 5 rows with index 4
                    // selected records 3, and after one removal min(3, 3) selects the new last
                    // row.
                    this.itemContainersStorage[Math.Min(index, this.itemContainersStorage.Count - 1)].IsSelected = true;
                }
            }
            }
        }

        public List<CleanMyPCListViewItem> GetListViewItemContaiers() {
            // Returns a copy, so callers cannot reorder or shrink the internal list.
            return new List<CleanMyPCListViewItem>(this.itemContainersStorage);
        }

        public CleanMyPCListViewItem GetContainerFromItem(object dataItem) {
            // Matches with Equals on dataItem, unlike the cache lookup, which compares references.
            // A null dataItem throws, because Equals is called on it.
            return this.itemContainersStorage.Find(lvi => dataItem.Equals(lvi.DataItem));
        }

        /// <summary>
        /// Here a virtualized container is one that is not currently a child of the panel. Before
        /// the template is applied, every container counts as virtualized.
        /// </summary>
        public bool IsItemVrtualized(CleanMyPCListViewItem item) {
            if (pItemsPanel == null)
                return true;

            return (!this.pItemsPanel.Children.Contains(item));
        }

        public virtual void OnChildIsSelectedChanged(CleanMyPCListViewItem item, bool oldValue, bool newValue) {
            // Keeps at most one row selected: when a row turns on, every other selected row in the
            // list turns off before SelectedItem is set. Any row reporting false clears
            // SelectedItem, whichever row it is.
            if (newValue) {
                foreach (CleanMyPCListViewItem currItem in this.itemContainersStorage) {
                    if (currItem.IsSelected && currItem != item) {
                        currItem.IsSelected = false;
                    }
                }

                SelectedItem = item;
            } else {
                SelectedItem = null;
            }
        }

        public virtual void OnChildPreviewMouseDown(CleanMyPCListViewItem item, MouseButtonEventArgs e, bool isControlPressed, bool isShiftPressed) {
            // Every mouse press gives a single selection: the previous row turns off, then the
            // pressed row turns on. The Ctrl and Shift flags do not change that.
            CleanMyPCListViewItem old = SelectedItem;
            if (old != null) {
                old.IsSelected = false;
            }

            item.IsSelected = true;

        }

        public virtual void OnChildMouseDoubleClick(CleanMyPCListViewItem item, MouseButtonEventArgs e) {
            // SelectedItem is assigned directly here, without changing any row's IsSelected, and
            // then the double-click event is raised.
            SelectedItem = item;
            if (SelectedItem != null) {
                if (DoubleClickInvoked != null) {
                    DoubleClickInvoked(SelectedItem);
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="item"></param>
        /// <param name="e"></param>
        public virtual void OnChildMouseClick(CleanMyPCListViewItem item, MouseButtonEventArgs e) {
            // Same pattern for a single click: SelectedItem is set and ClickInvoked is raised with
            // the clicked row.
            SelectedItem = item;
            if (SelectedItem != null) {
                if (ClickInvoked != null) {
                    ClickInvoked(SelectedItem);
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="item"></param>
        /// <param name="e"></param>
        public virtual void OnChildMouseRightButtonUp(CleanMyPCListViewItem item, MouseButtonEventArgs e) {
            // Raised only when a handler is attached, with this control as sender.
            if (MouseRightUpInvoked != null) {
                MouseRightUpInvoked(this, new ItemMouseUpEventArgs(item, e));
            }
        }

        public void SelectItem(int index) {
            if (itemContainersStorage == null) {
                return;
            }
            // A negative or out-of-range index, or a call made before any source is set, changes
            // nothing. Otherwise the old row is deselected before the new one is selected.
            if ((itemContainersStorage.Count > index) && (index >= 0)) {
                if (this.SelectedItem != null) {
                    this.SelectedItem.IsSelected = false;
                }

                if (itemContainersStorage[index] != null) {
                    itemContainersStorage[index].IsSelected = true;

                }
            }
        }

        /// <summary>
        /// Runs on each drag step of a header gripper. The Thumb's templated parent is the header,
        /// which gives the column being resized. The drag is then bounded by a maximum width that
        /// depends on ColumnsAutoResize, and by the width the header's own content needs.
        /// </summary>
        private void DragDelta(object sender, DragDeltaEventArgs e) {
            Thumb th = e.OriginalSource as Thumb;
            if (th != null) {
                GridViewColumnHeader gvch = th.TemplatedParent as GridViewColumnHeader;
                if (gvch != null) {
                    GridViewColumn resizedColumn = gvch.Column;

                    if (resizedColumn != null) {
                        GridViewColumnCollection gvcc = this.Columns;
                        int indexOfResizedColumn = gvcc.IndexOf(resizedColumn);

                        if (indexOfResizedColumn != -1) {
                            double maxWidth = double.PositiveInfinity;

                            switch (ColumnsAutoResize) {
                                // StretchOne: the resized column may grow only while the stretched
                                // column still fits its header. Example: viewport 600, other
                                // columns 200 and a stretched header needing 80 give 600-200-80+1
                                // = 321 as the maximum.
                                case ListsHelper.ColumnsAutoResizeMode.StretchOne:
                                    int strIndex = this.StretchedColumnIndex;
                                    // Indexes Columns directly, so StretchedColumnIndex must be
                                    // valid in this mode.
                                    GridViewColumn stretchedColumn = gvcc[strIndex];

                                    GridViewColumnHeader stretchedHeader = null;
                                    if (gvhrpHeaderRow != null) {
                                        int childCount = VisualTreeHelper.GetChildrenCount(gvhrpHeaderRow);
                                        // Finds the header showing the stretched column so that
                                        // its content width can be measured.
                                        for (int i = 0; i < childCount; i++) {
                                            GridViewColumnHeader currentGvch = VisualTreeHelper.GetChild(gvhrpHeaderRow, i) as GridViewColumnHeader;
                                            if (currentGvch != null) {
                                                if (currentGvch.Column == stretchedColumn) {
                                                    stretchedHeader = currentGvch;
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    double unstretchedSize = 0;
                                    for (int i = 0; i < gvcc.Count; i++) {
                                        if (i != strIndex && i != indexOfResizedColumn) {
                                            unstretchedSize += gvcc[i].ActualWidth;
                                        }
                                    }
                                    maxWidth = svItemsScroller.ViewportWidth - unstretchedSize - GetHeaderRequiredWidth(stretchedHeader) + 1;
                                    break;
                                // EqualSize: the other columns are counted at their minimum
                                // widths, the header need for resizable ones and the current width
                                // for fixed ones. The resized column can then grow until every
                                // other column would be at its minimum.
                                case ListsHelper.ColumnsAutoResizeMode.EqualSize:
                                    double resizableColumnsUnmodifiedWidth = 0;
                                    if (gvhrpHeaderRow != null) {
                                        int childCount = VisualTreeHelper.GetChildrenCount(gvhrpHeaderRow);
                                        for (int i = 0; i < childCount; i++) {
                                            GridViewColumnHeader currentGvch = VisualTreeHelper.GetChild(gvhrpHeaderRow, i) as GridViewColumnHeader;
                                            if (currentGvch != null) {
                                                if (gvcc.IndexOf(currentGvch.Column) >= 0) {
                                                    if (currentGvch.Column != resizedColumn) {
                                                        CleanMyPCGridViewColumn castedColumn;
                                                        if ((castedColumn = currentGvch.Column as CleanMyPCGridViewColumn) == null || castedColumn.AllowResizing) {
                                                            resizableColumnsUnmodifiedWidth += GetHeaderRequiredWidth(currentGvch);
                                                        } else {
                                                            resizableColumnsUnmodifiedWidth += currentGvch.Column.ActualWidth;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    maxWidth = svItemsScroller.ViewportWidth - resizableColumnsUnmodifiedWidth + 1;
                                    break;
                            }

                            // A column past the limit is set to the limit, but never narrower than
                            // its own header. It returns because Math.Max already applied the
                            // header minimum below.
                            if (resizedColumn.ActualWidth > maxWidth) {
                                resizedColumn.Width = Math.Max(maxWidth, GetHeaderRequiredWidth(gvch));
                                return;
                            }
                        }

                        // Ensure the column is wide enough to contain the header
                        double headerRequiredWidth = GetHeaderRequiredWidth(gvch);
                        if (gvch.Column.ActualWidth < headerRequiredWidth) {
                            gvch.Column.Width = headerRequiredWidth;
                        }
                    }
                }
            }
        }

        private void DragCompleted(object sender, DragCompletedEventArgs e) {
            Thumb th = e.OriginalSource as Thumb;
            if (th != null) {
                // A cancelled drag leaves the widths as they are. A completed drag on one of this
                // control's columns re-fits the other columns around the resized one.
                if (!e.Canceled) {
                    GridViewColumnHeader gvch = th.TemplatedParent as GridViewColumnHeader;
                    if (gvch != null) {
                        if (this.Columns.IndexOf(gvch.Column) >= 0) {
                            UpdateColumnsSize(gvch.Column);
                        }
                    }
                }
            }
        }

        private void DragDoubleClicked(object sender, MouseButtonEventArgs e) {
            // Walk up the visual tree until we 
            // find the Thumb or the Top OriginalSource
            DependencyObject dep = e.OriginalSource as DependencyObject;
            Thumb th;
            // Walks up from the clicked element until it meets a Thumb or runs out of parents. The
            // walk does not run when the original source is the event source.
            while ((th = dep as Thumb) == null && e.OriginalSource != e.Source && dep != null) {
                dep = VisualTreeHelper.GetParent(dep);
            }

            if (th != null) {
                GridViewColumnHeader gvch = th.TemplatedParent as GridViewColumnHeader;
                if (gvch != null) {
                    if (this.Columns.IndexOf(gvch.Column) >= 0) {
                        // A double click on a gripper re-fits all columns without excluding any.
                        this.UpdateColumnsSize();
                    }
                }
            }
        }

        /// <summary>
        /// Measures what a header needs: the content of the ColumnHeaderContainer presenter plus
        /// margins. It returns -1 when the presenter or its content is missing, and -1 loses every
        /// width comparison, so it never limits a column.
        /// </summary>
        private double GetHeaderRequiredWidth(GridViewColumnHeader header) {
            HeaderPresenter contentPresenter
                = header.Template.FindName("ColumnHeaderContainer", header) as HeaderPresenter;
            double width = -1.0D;

            if (contentPresenter != null) {
                FrameworkElement header1 = contentPresenter.Content as FrameworkElement;

                CleanMyPCLabel crtHdr = contentPresenter.Content as CleanMyPCLabel;

                if (crtHdr != null) {
                    // The label is kept from shrinking below its last measured width, so the
                    // measurement does not drop as the column narrows around it.
                    if (crtHdr.ActualWidth < crtHdr.OldWidth)
                        crtHdr.Width = crtHdr.OldWidth;

                    // Example: a label 60 wide needs 60+13+13+1 = 87, and that width is stored as
                    // OldWidth for the next call.
                    width = crtHdr.ActualWidth + 13 + 13 + 1;// 26 = 13 from classic desing, another 13 points are added at right for arrow

                    crtHdr.OldWidth = crtHdr.ActualWidth;
                }
                else if (header1 != null) {
                    // Any other element content needs its width plus 26. Content that is not a
                    // FrameworkElement leaves the result at -1.
                    width = header1.ActualWidth
                    + 13 // Left margin
                    + 13; // Right margin
                }
            }

            return width;
        }

        private void UpdateColumnsSize(GridViewColumn resizedColumn = null) {
            GridViewColumnCollection gvcc = Columns;
            ListsHelper.ColumnsAutoResizeMode resizeMode = this.ColumnsAutoResize;

            switch (resizeMode) {
                // StretchOne: the stretched column takes all the width left by the other columns.
                // Example: scroller 800 wide with the vertical scrollbar visible (13+2), other
                // columns 300, gives 800-15-300+1 = 486.
                case ListsHelper.ColumnsAutoResizeMode.StretchOne: {
                        int strIndex = this.StretchedColumnIndex;
                        GridViewColumn stretchedColumn = gvcc[strIndex];

                        // Compute the sum of widths of all columns excluding
                        // the stretched ones
                        GridViewColumnHeader stretchedHeader = null;
                        List<GridViewColumnHeader> allHeaders = new List<GridViewColumnHeader>();
                        if (gvhrpHeaderRow != null) {
                            int childCount = VisualTreeHelper.GetChildrenCount(gvhrpHeaderRow);
                            for (int i = 0; i < childCount; i++) {
                                GridViewColumnHeader gvch = VisualTreeHelper.GetChild(gvhrpHeaderRow, i) as GridViewColumnHeader;
                                if (gvch != null) {
                                    if (gvch.Column == stretchedColumn) {
                                        stretchedHeader = gvch;
                                    }

                                    allHeaders.Add(gvch);
                                }
                            }
                        }

                        double unstretchedSize = 0;
                        for (int i = 0; i < gvcc.Count; i++) {
                            if (i != strIndex) {
                                unstretchedSize += gvcc[i].ActualWidth;
                            }
                        }


                        double strHeaderWidth = GetHeaderRequiredWidth(stretchedHeader);

                        double maxWidth = svItemsScroller.ActualWidth
                            - (svItemsScroller.ComputedVerticalScrollBarVisibility != Visibility.Collapsed ? _scrollbarWidth + 2 : 0)
                            - unstretchedSize + 1;

                        // If the leftover is smaller than the stretched header needs, the
                        // stretched column keeps its width and the shortfall is taken from
                        // resizable columns in header order, each going no lower than its header
                        // need.
                        if (maxWidth >= strHeaderWidth) {
                            stretchedColumn.Width = maxWidth;
                        } else {
                            double diff = strHeaderWidth - maxWidth;

                            foreach (GridViewColumnHeader gvch in allHeaders) {
                                if (gvch.Column != null) {
                                    CleanMyPCGridViewColumn crt = gvch.Column as CleanMyPCGridViewColumn;

                                    if (crt == null || crt.AllowResizing) {
                                        double gvchWidth = GetHeaderRequiredWidth(gvch);
                                        // Example: a shortfall of 20 and a column 150 wide needing
                                        // 90 gives 130 and stops. A column that cannot give it all
                                        // drops to its minimum and the rest of the shortfall moves
                                        // on.
                                        if (gvchWidth <= gvch.Column.ActualWidth - diff) {
                                            gvch.Column.Width = gvch.Column.ActualWidth - diff;
                                            return;
                                        } else {
                                            diff -= gvch.Column.ActualWidth - gvchWidth;
                                            gvch.Column.Width = gvchWidth;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                // EqualSize: free width is the scroller width minus the scrollbar and the current
                // width of every column. It is split evenly among the resizable columns other than
                // resizedColumn, and a negative value shrinks them.
                case ListsHelper.ColumnsAutoResizeMode.EqualSize: {
                        // Search the GridViewHeaderRowPresenter used for the header of the columns
                        List<GridViewColumnHeader> allHeaders = new List<GridViewColumnHeader>();
                        if (gvhrpHeaderRow != null) {
                            int childCount = VisualTreeHelper.GetChildrenCount(gvhrpHeaderRow);
                            for (int i = 0; i < childCount; i++) {
                                GridViewColumnHeader gvch = VisualTreeHelper.GetChild(gvhrpHeaderRow, i) as GridViewColumnHeader;
                                if (gvch != null) {
                                    if (gvcc.IndexOf(gvch.Column) >= 0) {
                                        allHeaders.Add(gvch);
                                    }
                                }
                            }
                        }
                        List<GridViewColumn> resizableColumns = new List<GridViewColumn>();
                        double lockedColumnsWidth = 0;
                        for (int i = 0; i < gvcc.Count; i++) {
                            // Despite the variable's name, every column's width is added, so
                            // maxWidth is the free space, which may be negative.
                            lockedColumnsWidth += gvcc[i].ActualWidth;

                            CleanMyPCGridViewColumn castedCol = gvcc[i] as CleanMyPCGridViewColumn;
                            if (gvcc[i] != resizedColumn) {
                                if (castedCol == null || castedCol.AllowResizing) {
                                    resizableColumns.Add(gvcc[i]);
                                }
                            }
                        }

                        double maxWidth = svItemsScroller.ActualWidth
                            - (svItemsScroller.ComputedVerticalScrollBarVisibility == Visibility.Collapsed ? 0 : _scrollbarWidth + 2)
                            - lockedColumnsWidth + 1;

                        // Example: 815 wide, no scrollbar and columns totalling 700 give 116 free,
                        // so two resizable columns get 58 each. With no resizable columns the
                        // share is not finite, but neither loop below uses it.
                        double widthForEachResizableColumn = maxWidth / resizableColumns.Count;
                        double rest = 0;

                        // Every resizable column except the last gets its share, or its header
                        // minimum if that is larger. The extra width taken is collected in rest,
                        // and maxWidth is reduced by each share.
                        for (int i = resizableColumns.Count - 2; i >= 0; i--) {
                            double hdrWidth = GetHeaderRequiredWidth(allHeaders.Find(h => h.Column == resizableColumns[i]));
                            double colWidth = resizableColumns[i].ActualWidth + widthForEachResizableColumn;
                            if (colWidth >= hdrWidth) {
                                resizableColumns[i].Width = colWidth;
                            } else {
                                rest += hdrWidth - colWidth;
                                resizableColumns[i].Width = hdrWidth;
                            }

                            maxWidth -= widthForEachResizableColumn;
                        }

                        // The last resizable column receives whatever maxWidth remains, so
                        // rounding errors from the even split end up there.
                        if (resizableColumns.Count > 0) {
                            int lastIndex = resizableColumns.Count - 1;
                            double hdrWidth = GetHeaderRequiredWidth(allHeaders.Find(h => h.Column == resizableColumns[lastIndex]));
                            double colWidth = resizableColumns[lastIndex].ActualWidth + maxWidth;
                            if (colWidth >= hdrWidth) {
                                resizableColumns[lastIndex].Width = colWidth;
                                maxWidth = 0;
                            } else {
                                rest += hdrWidth - colWidth;
                                maxWidth -= hdrWidth - gvcc[lastIndex].ActualWidth;

                                resizableColumns[lastIndex].Width = hdrWidth;
                            }
                        }

                        // Width that went to header minimums is won back from resizable columns in
                        // header order, each going no lower than its header need. The method stops
                        // at the first column that can absorb the remainder.
                        foreach (GridViewColumnHeader gvch in allHeaders) {
                            if (gvch.Column != null) {
                                if (resizableColumns.IndexOf(gvch.Column) >= 0) {
                                    CleanMyPCGridViewColumn crt = gvch.Column as CleanMyPCGridViewColumn;

                                    if (crt == null || crt.AllowResizing) {
                                        double gvchWidth = GetHeaderRequiredWidth(gvch);
                                        if (gvchWidth <= gvch.Column.ActualWidth - rest) {
                                            gvch.Column.Width = gvch.Column.ActualWidth - rest;
                                            return;
                                        } else {
                                            rest -= gvch.Column.ActualWidth - gvchWidth;
                                            gvch.Column.Width = gvchWidth;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        #endregion
        /// <summary>
        /// Runs when the header row is loaded. Each header gets the sort click handler on
        /// MouseLeftButtonDown, and the list is sorted ascending on the data property named
        /// Associate, which also makes that the remembered sort expression.
        /// </summary>
        void gvhrpHeaderRow_Loaded(object s, RoutedEventArgs e) {
            int childCount = VisualTreeHelper.GetChildrenCount(gvhrpHeaderRow);
            for (int i = 0; i < childCount; i++) {
                // Needed for correctly detecting the clicked column
                GridViewColumnHeader header = VisualTreeHelper.GetChild(gvhrpHeaderRow, i) as GridViewColumnHeader;
                if (header != null) {
                    header.MouseLeftButtonDown += new MouseButtonEventHandler(GridViewColumnHeader_Click);
                }
                bool res = Sort("Associate", true);
            }
        }

        void gvhrpHeaderRow_Unloaded(object s, RoutedEventArgs e) {
            int childCount = VisualTreeHelper.GetChildrenCount(gvhrpHeaderRow);
            for (int i = 0; i < childCount; i++) {
                GridViewColumnHeader header = VisualTreeHelper.GetChild(gvhrpHeaderRow, i) as GridViewColumnHeader;
                if (header != null) {
                    // Removing a new delegate instance works, because delegates with the same
                    // target and method compare equal.
                    header.MouseLeftButtonDown -= new MouseButtonEventHandler(GridViewColumnHeader_Click);
                }
            }
        }

        /// <summary>
        /// The header row is looked up again and every header's sort arrow is removed before the
        /// clicked column is handled. Then the walk goes up from the click to the enclosing header.
        /// </summary>
        public void GridViewColumnHeader_Click(object sender, MouseButtonEventArgs args) {
            gvhrpHeaderRow = Template.FindName("gvhrpHeaderRow", this) as GridViewHeaderRowPresenter;

            // Search for the image into columns and remove it
            int childCount = VisualTreeHelper.GetChildrenCount(gvhrpHeaderRow);
            for (int i = 0; i < childCount; i++) {
                GridViewColumnHeader gvch = VisualTreeHelper.GetChild(gvhrpHeaderRow, i) as GridViewColumnHeader;
                if (gvch != null) {
                    Grid contentGrid = gvch.Template.FindName("GridHeaderContent", gvch) as Grid;
                    if (contentGrid != null) {
                        Image img = LogicalTreeHelper.FindLogicalNode(contentGrid, "HeaderArrow") as Image;
                        if (img != null) {
                            contentGrid.Children.Remove(img);
                        }
                    }
                }
            }

            DependencyObject dep = args.OriginalSource as DependencyObject;
            while ((dep = VisualTreeHelper.GetParent(dep)) != null) {
                if (dep as GridViewColumnHeader != null) {
                    GridViewColumnHeader gvch = dep as GridViewColumnHeader;
                    CleanMyPCGridViewColumn theColumn = gvch.Column as CleanMyPCGridViewColumn;

                    if (theColumn != null) {
                        // The column's SortAscending flag gives the next direction and flips after
                        // each sort. If it starts true, successive clicks on one column give
                        // ascending, then descending, then insertion order.
                        if (!theColumn.SortAscending || string.IsNullOrEmpty(_sortExpression) || _sortExpression != theColumn.SortExpression) {
                            if (Sort(theColumn.SortExpression, theColumn.SortAscending)) {
                                // Sort only reorders the list, so the rows are placed again and
                                // the panel shows the new order.
                                ShowItems();

                                theColumn.SortAscending = !theColumn.SortAscending;

                                // Write the image
                                Grid contentGrid = gvch.Template.FindName("GridHeaderContent", gvch) as Grid;

                                if (contentGrid != null) {
                                    // The arrow image file is chosen from the flag after it has
                                    // been flipped, and the Image is created the first time or has
                                    // its source replaced later.
                                    BitmapImage bi = new BitmapImage(new Uri(theColumn.SortAscending ? "HeaderArrow.png" : "HeaderArrowDown.png", UriKind.RelativeOrAbsolute));

                                    Image img = LogicalTreeHelper.FindLogicalNode(contentGrid, "HeaderArrow") as Image;
                                    if (img != null) {
                                        img.Source = bi;
                                    } else {
                                        img = new Image() {
                                            Source = bi,
                                            Width = 13,
                                            Height = 13,
                                            HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                                            Margin = new Thickness(0, 0, 10, 0),
                                            Name = "HeaderArrow"
                                        };
                                        contentGrid.Children.Add(img);
                                    }
                                }
                            }
                        } else {
                            // Clearing the sort expression and the list, then running
                            // OnItemsChanged, rebuilds the containers in Items order. In that
                            // rebuild Sort gets a null expression and changes nothing. The arrows
                            // were already removed above.
                            _sortExpression = null;
                            itemContainersStorage.Clear();
                            this.OnItemsChanged(this.Items, this.Items);
                            return;
                        }
                    }
                    break;
                }
            }
        }

        private bool Sort(string sortExpression = "", bool ascending = false) {
            // The expression is stored even when empty, so Sort with an empty name also forgets
            // the previous sort.
            _sortExpression = sortExpression;

            if (!String.IsNullOrEmpty(_sortExpression)) {
                _sortAscending = ascending;

                // The property is looked up on the first container's data item type. Every item is
                // assumed to expose the same property, because reading it from an object of
                // another type fails.
                CleanMyPCListViewItem cc = itemContainersStorage?.FirstOrDefault();
                if (cc != null) {
                    PropertyInfo propertyInfo = null;
                    Type type = cc.DataItem.GetType();

                    // Starting from the item's type, the walk moves to the base type while that
                    // still exposes the name, ending with the property as found on the highest
                    // such ancestor.
                    while (type != null) {
                        propertyInfo = type.GetProperty(sortExpression);
                        type = type.BaseType;
                        if (type == null || type.GetProperty(sortExpression) == null) {
                            break;
                        }
                    }

                    if (propertyInfo != null) {
                        if (_sortAscending) {
                            // OrderBy is stable, so equal values keep their current order. The
                            // values are compared with the default comparer, so they must be
                            // comparable with each other.
                            itemContainersStorage = itemContainersStorage.OrderBy(x => propertyInfo.GetValue(x.DataItem, null)).ToList();
                        } else {
                            itemContainersStorage = itemContainersStorage.OrderByDescending(x => propertyInfo.GetValue(x.DataItem, null)).ToList();
                        }
                    }
                }
                // Returns true for any non-empty expression, even when the list is empty or no
                // property was found and the order is unchanged.
                return true;
            }

            return false;
        }

        private int SortComparison(CleanMyPCListViewItem it1, CleanMyPCListViewItem it2) {
            object val1 = it1.DataItem;
            object val2 = it2.DataItem;

            if (val1 != null) {
                if (val2 != null) {
                    Type val1Type = val1.GetType();
                    Type val2Type = val2.GetType();

                    try {
                        object val1Value = val1Type.GetProperty(_sortExpression).GetValue(val1, null);
                        object val2Value = val2Type.GetProperty(_sortExpression).GetValue(val2, null);

                        IComparable value1 = val1Value as IComparable;
                        IComparable value2 = val2Value as IComparable;

                        if (value1 != null && value2 != null) {
                            if (_sortAscending) {
                                return value1.CompareTo(value2);
                            } else {
                                return value2.CompareTo(value1);
                            }
                        }
                    } catch {
                        /* Silence is golden */
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void OnItemsSourceChanged(DependencyObject sender,
                    DependencyPropertyChangedEventArgs e) {
            // Runs when ItemsSource is assigned. It subscribes to change notifications on the new
            // collection and unsubscribes from the old one, so updates from the old collection
            // stop reaching this control.
            CleanMyPCListView tlc = (CleanMyPCListView)sender;

            IEnumerable newValue = (IEnumerable)e.NewValue;
            IEnumerable oldValue = (IEnumerable)e.OldValue;

            // Subscribe to the CollectionChanged event of the new collection
            // and unsubscribe from the old one.
            var newObservable = newValue as INotifyCollectionChanged;
            if (newObservable != null)
                newObservable.CollectionChanged +=
                    new NotifyCollectionChangedEventHandler(tlc.updatableChildCollection_CollectionChanged);
            var oldObservable = oldValue as INotifyCollectionChanged;
            if (oldObservable != null)
                oldObservable.CollectionChanged -=
                    new NotifyCollectionChangedEventHandler(tlc.updatableChildCollection_CollectionChanged);

            // Call and inner handler.
            tlc.OnItemsSourceChanged(oldValue, newValue);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void OnItemsChanged(DependencyObject sender,
                    DependencyPropertyChangedEventArgs e) {
            CleanMyPCListView tlc = (CleanMyPCListView)sender;

            List<Object> oldValue = (List<Object>)e.OldValue;
            List<Object> newValue = (List<Object>)e.NewValue;
            // Passes the old and new Items lists on to the instance handler.
            tlc.OnItemsChanged(oldValue, newValue);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void OnColumnsChanged(DependencyObject sender,
                    DependencyPropertyChangedEventArgs e) {
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void OnAlternatingBackgroundChanged(DependencyObject sender,
                    DependencyPropertyChangedEventArgs e) {
            CleanMyPCListView cmc = (CleanMyPCListView)sender;

            Brush oldValue = (Brush)e.OldValue;
            Brush newValue = (Brush)e.NewValue;
            // Passes the old and new brushes on to the instance handler, which draws the
            // background tile again.
            cmc.OnAlternatingBackgroundChanged(oldValue, newValue);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void OnItemContainerStyleChanged(DependencyObject sender,
                    DependencyPropertyChangedEventArgs e) {

        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void OnItemTemplateChanged(DependencyObject sender,
                    DependencyPropertyChangedEventArgs e) {

        }

        #endregion Methods
    }
}
