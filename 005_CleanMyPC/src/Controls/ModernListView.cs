/*
 * A WPF list control with its own row virtualization. It wraps each data item from ItemsSource in
 * a cached ModernListViewItem container, filters and sorts the containers, and on scroll or resize
 * puts only the containers near the viewport into the template's items panel. Two spacer elements
 * sit around them, sized for the rows above and below. Data flows ItemsSource →
 * OnItemsSourceChanged (filter) → Items → OnItemsChanged → GenerateViewableItems (reuse, sort) →
 * ShowItems. AddToSelectedItems keeps selection in step across container IsSelected flags, a
 * private list of selected containers and the bindable SelectedItems. ShowItems and DrawBackground
 * do nothing until OnApplyTemplate has found the scroller and panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace CleanMyPC.Controls
{
    /// <summary>
    /// OnApplyTemplate looks template parts up by name and leaves the matching field null when a
    /// part is absent, so each later use of those fields has to tolerate null.
    /// </summary>
    [TemplatePart(Name = "gvhrpHeaderRow", Type = typeof(GridViewHeaderRowPresenter))]
    [TemplatePart(Name = "svItemsScroller", Type = typeof(ScrollViewer))]
    [TemplatePart(Name = "pItemsPanel", Type = typeof(Panel))]
    public class ModernListView : Control
    {
        // Variables

        public ModernListView()
        {
            // These spacers are added as the first and last children of the items panel, so
            // realized containers always sit between panel index 1 and Count - 2. ShowItems
            // resizes them to represent the rows that are not realized.
            hiddenItemsOnTop = new FrameworkElement {Height = 0};
            hiddenItemsOnBottom = new FrameworkElement {Height = 0};
            // While this is true, the Space key raises SpaceItemInvoked for the selected container
            // after toggling it.
            CanCheckUncheck = true;
            // A dependency property's metadata default is one object shared by every instance, so
            // each list gets its own column collection here.
            SetValue(ColumnsProperty, new GridViewColumnCollection());
        }
        // Variables for clear prepared items
        public List<ModernListViewItem> ItemContainersStorage { get; private set; }
        /// <summary>
        /// Every container created for the current source, found again by DataItem reference so a
        /// data item keeps the same container across refilters and re-sorts. It is emptied, and its
        /// bindings cleared, only when ItemsSource changes to a different object or the previous
        /// filtered list was empty.
        /// </summary>
        private List<ModernListViewItem> itemContainersStorageCache = new List<ModernListViewItem>();
        /// <summary>
        /// A plain property rather than a dependency property, so changes to it raise no
        /// notification. Clicks, key navigation and the selection-mode rules write it directly.
        /// </summary>
        public ModernListViewItem SelectedItem { get; set; }
        /// <summary>
        /// The selected containers. AddToSelectedItems mirrors this list into SelectedItems as data
        /// items, and OnSelectedItemsChanged rebuilds it from the cache when SelectedItems is set
        /// from outside.
        /// </summary>
        private List<ModernListViewItem> itemContainersStorageSelected = new List<ModernListViewItem>();

        private readonly FrameworkElement hiddenItemsOnTop;
        private readonly FrameworkElement hiddenItemsOnBottom;
        private GridViewHeaderRowPresenter gvhrpHeaderRow;
        private Panel hostItemsPanel;
        private ScrollViewer mainItemsScroller;
        /// <summary>
        /// Direction of the last sort that had a non-empty expression. GenerateViewableItems reuses
        /// it when containers are regenerated.
        /// </summary>
        private bool sortAscending = true;

        static ModernListView()
        {
            // Points the control at the default style keyed by its own type, which is where the
            // template with the named parts comes from.
            DefaultStyleKeyProperty.OverrideMetadata(typeof (ModernListView),
                new FrameworkPropertyMetadata(typeof (ModernListView)));
        }

        // Events

        public class DeleteEventArgs : EventArgs
        {
            /// <summary>Initializes a new instance of the
            ///     <see cref="DeleteEventArgs"/> class.
            /// </summary>
            public DeleteEventArgs(bool justDelete)
            {
            }

            public bool JustDelete { get; set; }
        }

        /// <summary>
        /// Carries both the container and the raw mouse arguments, so MouseRightUpInvoked handlers
        /// can read position or button state.
        /// </summary>
        public class ItemMouseUpEventArgs : EventArgs
        {
            /// <summary>Initializes a new instance of the
            ///     <see cref="ItemMouseUpEventArgs"/> class.
            /// </summary>
            public ItemMouseUpEventArgs(ModernListViewItem item, MouseButtonEventArgs e)
            {
                this.Item = item;
                this.e = e;
            }

            public MouseButtonEventArgs e { get; set; }
            public ModernListViewItem Item { get; set; }
        }

        /// <summary>
        /// Wraps a list of containers for the SelectedItemsChanged event.
        /// </summary>
        public class SelectedItemsChangedEventArgs : EventArgs
        {
            /// <summary>Initializes a new instance of the
            ///     <see cref="SelectedItemsChangedEventArgs"/> class.
            /// </summary>
            public SelectedItemsChangedEventArgs(IList<ModernListViewItem> items)
            {
                this.Items = items;
            }

            public IList<ModernListViewItem> Items { get; set; }
        }

        /// <summary>
        /// OnChildMouseClick and OnChildMouseDoubleClick raise the first two events, Return raises
        /// EnterItemInvoked, and OnChildMouseRightButtonUp raises MouseRightUpInvoked. Space raises
        /// SpaceItemInvoked only when CanCheckUncheck is true.
        /// </summary>
        public event Action<ModernListViewItem> ClickInvoked;
        public event Action<ModernListViewItem> DoubleClickInvoked;
        public event Action<ModernListViewItem> EnterItemInvoked;
        public event EventHandler<ItemMouseUpEventArgs> MouseRightUpInvoked;
        public event EventHandler<SelectedItemsChangedEventArgs> SelectedItemsChanged;
        public event Action<ModernListViewItem> SpaceItemInvoked;

        // Props
        public static readonly DependencyProperty AlternatingBackgroundProperty = DependencyProperty.Register(
            "AlternatingBackground", typeof (Brush), typeof (ModernListView),
            new FrameworkPropertyMetadata(null, OnAlternatingBackgroundChanged));

        /// <summary>
        /// The default collection registered here is shared, which is why the constructor assigns a
        /// fresh one per instance.
        /// </summary>
        public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register("Columns",
            typeof (GridViewColumnCollection), typeof (ModernListView),
            new FrameworkPropertyMetadata(new GridViewColumnCollection(), OnColumnsChanged));

        /// <summary>
        /// A predicate taking a data item and the Filter text and returning true to keep the item.
        /// It has no change callback, so replacing it refilters nothing until Filter or ItemsSource
        /// changes.
        /// </summary>
        public static readonly DependencyProperty FilterCriterionProperty = DependencyProperty.RegisterAttached(
            "FilterCriterion", typeof (Func<object, string, bool>), typeof (ModernListView),
            new UIPropertyMetadata());

        /// <summary>
        /// A change rebuilds the visible list through OnFilterChanged. A null, empty or whitespace
        /// value keeps every item.
        /// </summary>
        public static readonly DependencyProperty FilterProperty = DependencyProperty.RegisterAttached(
            "Filter", typeof (string), typeof (ModernListView),
            new UIPropertyMetadata(string.Empty, OnFilterChanged));

        /// <summary>
        /// Row unit for the spacer arithmetic in ShowItems and for the stripe size in
        /// DrawBackground. The default is 48.
        /// </summary>
        public static readonly DependencyProperty ItemHeightProperty = DependencyProperty.Register(
            "ItemHeight", typeof (double), typeof (ModernListView), new UIPropertyMetadata(48.0));

        /// <summary>
        /// Holds the filtered list built by OnItemsSourceChanged. Because that method always
        /// assigns a new list, the change callback fires on every rebuild and regenerates the
        /// containers.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items",
            typeof (List<object>), typeof (ModernListView),
            new FrameworkPropertyMetadata(null, OnItemsChanged));

        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource",
            typeof (IEnumerable), typeof (ModernListView),
            new FrameworkPropertyMetadata(null, OnItemsSourceChanged));

        /// <summary>
        /// Used in place of ItemHeight for selected containers whenever row heights are summed. The
        /// spacer sizes in ShowItems still use ItemHeight only.
        /// </summary>
        public static readonly DependencyProperty SelectedItemHeightProperty = DependencyProperty.Register(
            "SelectedItemHeight", typeof (double), typeof (ModernListView),
            new UIPropertyMetadata(48.0));

        /// <summary>
        /// Invoked by AddToSelectedItems after it rejects a selection that would exceed
        /// SelectedItemsLimit.
        /// </summary>
        public static readonly DependencyProperty
            SelectedItemsLimitActionProperty = DependencyProperty.Register(
                "SelectedItemsLimitAction", typeof (Action), typeof (ModernListView),
                new FrameworkPropertyMetadata(null));

        /// <summary>
        /// No limit until one is set.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsLimitProperty = DependencyProperty.Register(
            "SelectedItemsLimit", typeof (int), typeof (ModernListView),
            new FrameworkPropertyMetadata(int.MaxValue));

        /// <summary>
        /// Binds two-way by default, so each ObservableCollection written by AddToSelectedItems
        /// flows back to the bound source. A value set from outside must also implement
        /// IList&lt;object&gt;, because the property wrapper casts to that type.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register(
            "SelectedItems", typeof (IList), typeof (ModernListView),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnSelectedItemsChanged));

        /// <summary>
        /// The validator rejects any SelectionMode value other than the three the switch statements
        /// below handle.
        /// </summary>
        public static readonly DependencyProperty SelectionModeProperty = DependencyProperty.Register("SelectionMode",
            typeof (SelectionMode), typeof (ModernListView),
            new FrameworkPropertyMetadata(SelectionMode.Single, OnSelectionModeChanged),
            IsValidSelectionMode);

        /// <summary>
        /// The name of a public property on the data items that Sort orders by. An empty string
        /// means no sorting.
        /// </summary>
        public static readonly DependencyProperty SortExpressionProperty = DependencyProperty.Register(
            "SortExpression", typeof (string), typeof (ModernListView),
            new FrameworkPropertyMetadata(string.Empty));

        // Методы
        private static bool IsValidSelectionMode(object o)
        {
            // Unboxes the value WPF passes to the validator. The three accepted values are the
            // ones the switch statements below handle.
            var selectionMode = (SelectionMode) o;
            return selectionMode == SelectionMode.Single || selectionMode == SelectionMode.Multiple ||
                   selectionMode == SelectionMode.Extended;
        }

        /// <summary>
        /// Forwards to the instance handler, which redraws the striped background with the new
        /// brush.
        /// </summary>
        private static void OnAlternatingBackgroundChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var mlv = (ModernListView) sender;
            var oldValue = (Brush) e.OldValue;
            var newValue = (Brush) e.NewValue;
            mlv.OnAlternatingBackgroundChanged(oldValue, newValue);
        }

        private static void OnColumnsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Passing a null sender tells UpdatableChildCollectionCollectionChanged to keep the
        /// current selection while the same ItemsSource is filtered again with the new text.
        /// </summary>
        private static void OnFilterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var mlv = d as ModernListView;
            mlv?.UpdatableChildCollectionCollectionChanged(null,
                new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        private static void OnItemsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var mlv = (ModernListView) sender;
            var oldValue = (List<object>) e.OldValue;
            var newValue = (List<object>) e.NewValue;
            mlv.OnItemsChanged(oldValue, newValue);
        }

        /// <summary>
        /// Moves the CollectionChanged subscription from the old source to the new one, so adding
        /// or removing items in an observable source rebuilds the list. The unsubscribe also stops
        /// a replaced source from reaching this control.
        /// </summary>
        private static void OnItemsSourceChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var mlv = (ModernListView) sender;
            var newValue = (IEnumerable) e.NewValue;
            var oldValue = (IEnumerable) e.OldValue;

            if (newValue is INotifyCollectionChanged nccNew)
                nccNew.CollectionChanged += mlv.UpdatableChildCollectionCollectionChanged;

            if (oldValue is INotifyCollectionChanged nccOld)
                nccOld.CollectionChanged -= mlv.UpdatableChildCollectionCollectionChanged;

            // The filter and rebuild run only after the subscriptions are in place.
            mlv.OnItemsSourceChanged(oldValue, newValue);
        }

        /// <summary>
        /// An empty list only resets the internal selection. It does not scroll and does not touch
        /// the IsSelected flags of the containers. A null list is treated like an empty one.
        /// </summary>
        private static void OnSelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var mlv = (ModernListView) d;
            var newValue = (IList) e.NewValue;
            // Both null and an empty list end here. The scroll-to-item step below is skipped.
            if (newValue == null || newValue.Count == 0)
            {
                mlv.itemContainersStorageSelected = new List<ModernListViewItem>();
                return;
            }

            // Only containers already in the cache can match, so a data item that never had a
            // container is dropped from the internal selection.
            mlv.UpdateStorageSelected(newValue);
            // ScrollToItem acts only when exactly one container matched.
            mlv.ScrollToItem();
        }

        private static void OnSelectionModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }


        /// <summary>
        /// Walks up the visual tree from the clicked element to the enclosing GridViewColumnHeader
        /// and returns if there is none. Headers whose column is not a ModernGridViewColumn are
        /// ignored.
        /// </summary>
        public void GridViewColumnHeaderClick(object sender, MouseButtonEventArgs args) // Обработка нажатия на шапку грида
        {
            var parent = args.OriginalSource as DependencyObject;
            do
            {
                parent = VisualTreeHelper.GetParent(parent);
                if (parent == null)
                {
                    return;
                }
            } while (!(parent is GridViewColumnHeader));

            GridViewColumnHeader headerClicked = parent as GridViewColumnHeader;
            ModernGridViewColumn oldSortedColumn = headerClicked.Column as ModernGridViewColumn;
            if (oldSortedColumn != null)
            {
                // Worked sequence for a column whose SortAscending starts true. On the first click
                // it is not the current sort, so the list sorts ascending and the flag flips to
                // false. On the second click the current direction (true) differs from the flag
                // (false), so the list sorts descending and the flag flips back to true. Each
                // later click alternates the same way.
                if (SortExpression.Equals(oldSortedColumn.SortExpression, StringComparison.OrdinalIgnoreCase) &&
                    sortAscending == oldSortedColumn.SortAscending)
                {
                    // A null SortAscending stays null. Sort treats null as ascending, so such a
                    // column always sorts ascending.
                    oldSortedColumn.SortAscending = oldSortedColumn.SortAscending == null
                        ? (bool?) null
                        : !oldSortedColumn.SortAscending;
                }

                // Sort returns true only for a non-empty expression, and only then is the panel
                // refilled and the flag toggled to the direction the next click will use.
                if (Sort(oldSortedColumn.SortExpression, oldSortedColumn.SortAscending))
                {
                    ShowItems();
                    oldSortedColumn.SortAscending = oldSortedColumn.SortAscending == null
                        ? (bool?) null
                        : !oldSortedColumn.SortAscending;
                }
            }
        }

        /// <summary>
        /// Returns true when the container is not currently a child of the items panel, or when no
        /// panel exists yet.
        /// </summary>
        public bool IsItemVrtualized(ModernListViewItem item)
        {
            if (hostItemsPanel == null)
            {
                return true;
            }

            return !hostItemsPanel.Children.Contains(item);
        }

        /// <summary>
        /// For a container that is not realized, works out its top from the summed heights of the
        /// containers before it. It scrolls so the row sits at the bottom edge when it lies below
        /// the viewport, or at the top edge when it lies above. Example: ItemHeight 48, index 10,
        /// offset 0, viewport 200: top 480 exceeds 200, so the offset becomes 480 + 48 - 200 = 328.
        /// </summary>
        public void MakeVisible(ModernListViewItem item)
        {
            if (IsItemVrtualized(item))
            {
                // A container missing from ItemContainersStorage gives index -1, and
                // ComputeFirstNItemsHeight then returns 0, the top of the list.
                int index = ItemContainersStorage.IndexOf(item);
                double itemTop = ComputeFirstNItemsHeight(index);
                double itemHeight = GetItemHeight(item);
                if (itemTop > mainItemsScroller.VerticalOffset + mainItemsScroller.ViewportHeight)
                {
                    mainItemsScroller.ScrollToVerticalOffset(itemTop + itemHeight - mainItemsScroller.ViewportHeight);
                }
                else if (itemTop + itemHeight < mainItemsScroller.VerticalOffset)
                {
                    mainItemsScroller.ScrollToVerticalOffset(itemTop);
                }
            }

            // Also runs for containers that are already realized, so the layout system scrolls
            // them into full view.
            item.BringIntoView();
        }

        #region Реализация

        /// <summary>
        /// Renders one two-row tile, with Background on the top row and AlternatingBackground below
        /// it. The tile repeats every 2 × ItemHeight in absolute units, so the stripes line up with
        /// rows of ItemHeight. Only template application and AlternatingBackground changes trigger
        /// a redraw.
        /// </summary>
        protected virtual void DrawBackground()
        {
            if (mainItemsScroller == null || hostItemsPanel == null)
            {
                return;
            }

            double itemHeight = ItemHeight;
            var drawingVisual = new DrawingVisual();
            using (DrawingContext drawingContext = drawingVisual.RenderOpen())
            {
                drawingContext.DrawRectangle(Background, null, new Rect(new Size(2, itemHeight)));
                drawingContext.DrawRectangle(AlternatingBackground, null,
                    new Rect(new Point(0, itemHeight), new Size(2, itemHeight)));
            }

            // With ItemHeight 48 the bitmap is 2 × 96 pixels at 96 DPI, which is one
            // device-independent unit per pixel, so the tile matches the brush viewport.
            var bitmap = new RenderTargetBitmap(2, (int) (2 * itemHeight), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(drawingVisual);
            // A frozen bitmap is immutable, so WPF can share it without tracking changes.
            if (bitmap.CanFreeze)
            {
                bitmap.Freeze();
            }

            var backgroundBrush = new ImageBrush(bitmap)
            {
                TileMode = TileMode.Tile,
                Stretch = Stretch.Fill,
                Viewport = new Rect(0, 0, 2, 2 * itemHeight),
                ViewportUnits = BrushMappingMode.Absolute
            };
            // The brush goes on the items panel, so the stripes scroll with the rows inside the
            // scroller.
            hostItemsPanel.Background = backgroundBrush;
        }

        /// <summary>
        /// When the list gains focus with nothing selected, the first container is marked selected.
        /// Only its flag is set here; AddToSelectedItems is not called.
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);

            if (SelectedItem == null)
            {
                if (ItemContainersStorage != null)
                {
                    if (ItemContainersStorage.Count > 0)
                    {
                        ItemContainersStorage[0].IsSelected = true;
                    }
                }
            }
        }

        // Свойства

        public Brush AlternatingBackground
        {
            get { return (Brush) GetValue(AlternatingBackgroundProperty); }
            set { SetValue(AlternatingBackgroundProperty, value); }
        }

        /// <summary>
        /// Read by the Space handler in OnPreviewKeyDown.
        /// </summary>
        public bool CanCheckUncheck { get; set; }

        public GridViewColumnCollection Columns
        {
            get { return (GridViewColumnCollection) GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        public string Filter
        {
            get { return (string) GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }

        public Func<object, string, bool> FilterCriterion
        {
            get { return (Func<object, string, bool>) GetValue(FilterCriterionProperty); }
            set { SetValue(FilterCriterionProperty, value); }
        }

        public double ItemHeight
        {
            get { return (double) GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }

        public List<object> Items
        {
            get { return (List<object>) GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable) GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public double SelectedItemHeight
        {
            get { return (double) GetValue(SelectedItemHeightProperty); }
            set { SetValue(SelectedItemHeightProperty, value); }
        }

        /// <summary>
        /// The getter casts the stored IList to IList&lt;object&gt;.
        /// </summary>
        public IList<object> SelectedItems
        {
            get { return (IList<object>) GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        public int SelectedItemsLimit
        {
            get { return (int) GetValue(SelectedItemsLimitProperty); }
            set { SetValue(SelectedItemsLimitProperty, value); }
        }

        public Action SelectedItemsLimitAction
        {
            get { return (Action) GetValue(SelectedItemsLimitActionProperty); }
            set { SetValue(SelectedItemsLimitActionProperty, value); }
        }

        public SelectionMode SelectionMode
        {
            get { return (SelectionMode) GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        /// <summary>
        /// Read with as, so a null stored value comes back null. The metadata default is the empty
        /// string.
        /// </summary>
        public string SortExpression
        {
            get { return GetValue(SortExpressionProperty) as string; }
            set { SetValue(SortExpressionProperty, value); }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// The scroller and items panel must be found before DrawBackground runs, because that
        /// method returns early while either is missing.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            mainItemsScroller = Template.FindName("PART_MainItemsScroller", this) as ScrollViewer;
            if (mainItemsScroller != null)
            {
                mainItemsScroller.ScrollChanged += MainItemsScrollerScrollChanged;
            }

            // The spacers are added while the panel is still empty, so they land at index 0 and 1.
            // Every later insert goes between them.
            hostItemsPanel = Template.FindName("pItemsPanel", this) as Panel;
            if (hostItemsPanel != null)
            {
                int index = hostItemsPanel.Children.Add(hiddenItemsOnTop);
                int indexEnd = hostItemsPanel.Children.Add(hiddenItemsOnBottom);
            }

            gvhrpHeaderRow = Template.FindName("gvhrpHeaderRow", this) as GridViewHeaderRowPresenter;
            var gridViewHeaderRowPresenter = gvhrpHeaderRow;
            if (gridViewHeaderRowPresenter != null)
            {
                // Header children exist only once the presenter is loaded, which is why clicks are
                // wired up here. Sort re-applies the current SortExpression in ascending order,
                // but it does not refresh the panel.
                gridViewHeaderRowPresenter.Loaded += (s, e) =>
                {
                    for (int i = 0, count = VisualTreeHelper.GetChildrenCount(gridViewHeaderRowPresenter);
                        i < count;
                        i++)
                    {
                        var child = VisualTreeHelper.GetChild(gridViewHeaderRowPresenter, i) as GridViewColumnHeader;
                        if (child != null)
                        {
                            child.MouseLeftButtonDown += GridViewColumnHeaderClick;
                        }

                        Sort(SortExpression, true);
                    }
                };
                // Detaches the same handlers, so a later Loaded on the same headers does not
                // attach them twice.
                gridViewHeaderRowPresenter.Unloaded += (s, e) =>
                {
                    for (int i = 0, count = VisualTreeHelper.GetChildrenCount(gridViewHeaderRowPresenter);
                        i < count;
                        i++)
                    {
                        var child = VisualTreeHelper.GetChild(gridViewHeaderRowPresenter, i) as GridViewColumnHeader;
                        if (child != null)
                        {
                            child.MouseLeftButtonDown -= GridViewColumnHeaderClick;
                        }
                    }
                };
            }

            DrawBackground();
        }

        /// <summary>
        /// Applies the selection-mode rules when a container's selected state changes. Single mode
        /// deselects every other selected container in storage order and records the new one;
        /// deselecting clears SelectedItem. Extended mode only records newly selected containers.
        /// Multiple mode does nothing.
        /// </summary>
        public virtual void OnChildIsSelectedChanged(ModernListViewItem item, bool oldValue, bool newValue)
        {
            switch (SelectionMode)
            {
                case SelectionMode.Single:
                    if (newValue)
                    {
                        foreach (ModernListViewItem tlvi in ItemContainersStorage)
                        {
                            if (tlvi.IsSelected)
                            {
                                if (tlvi != item)
                                {
                                    tlvi.IsSelected = false;
                                }
                            }
                        }

                        SelectedItem = item;
                    }
                    else
                    {
                        SelectedItem = null;
                    }

                    break;
                case SelectionMode.Multiple:
                    break;
                case SelectionMode.Extended:
                    if (newValue)
                    {
                        SelectedItem = item;
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Records the clicked container and raises ClickInvoked only when it is not null.
        /// </summary>
        public virtual void OnChildMouseClick(ModernListViewItem item, MouseButtonEventArgs e)
        {
            SelectedItem = item;
            if (SelectedItem != null)
            {
                if (ClickInvoked != null)
                {
                    ClickInvoked(SelectedItem);
                }
            }
        }

        /// <summary>
        /// Same as a single click, but raises DoubleClickInvoked.
        /// </summary>
        public virtual void OnChildMouseDoubleClick(ModernListViewItem item, MouseButtonEventArgs e)
        {
            SelectedItem = item;
            if (SelectedItem != null)
            {
                DoubleClickInvoked?.Invoke(SelectedItem);
            }
        }

        /// <summary>
        /// Passes the container and the raw mouse arguments to MouseRightUpInvoked.
        /// </summary>
        public virtual void OnChildMouseRightButtonUp(ModernListViewItem item, MouseButtonEventArgs e)
        {
            MouseRightUpInvoked?.Invoke(this, new ItemMouseUpEventArgs(item, e));
        }

        /// <summary>
        /// Single mode swaps the selected flag from the previous container to the clicked one.
        /// Extended mode with Ctrl, taken from the physical keys or from the isControlPressed flag,
        /// toggles the clicked container and merges it into the current selection. Without Ctrl the
        /// clicked container becomes the whole selection. Multiple mode does nothing.
        /// </summary>
        public virtual void OnChildPreviewMouseDown(ModernListViewItem item, MouseButtonEventArgs e, bool isControlPressed,
            bool isShiftPressed)
        {
            switch (SelectionMode)
            {
                case SelectionMode.Single:
                    if (SelectedItem != null)
                    {
                        SelectedItem.IsSelected = false;
                    }

                    item.IsSelected = true;
                    break;
                case SelectionMode.Multiple:

                    break;
                case SelectionMode.Extended:
                    if ((Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)) || isControlPressed)
                    {
                        item.IsSelected = !item.IsSelected;
                        // Ctrl-deselect example: the copy still holds the clicked container, but
                        // its flag is now false, so AddToSelectedItems drops it. Ctrl-select
                        // example: with limit 3 and three selected, the proposed four are rejected
                        // and the click is undone.
                        var tempItems = new List<ModernListViewItem>(itemContainersStorageSelected);
                        if (item.IsSelected)
                        {
                            tempItems.Add(item);
                        }

                        AddToSelectedItems(tempItems);
                    }
                    else
                    {
                        // When several items are selected and the clicked one is among them, it
                        // stays selected and becomes the only selection instead of toggling off.
                        if (SelectedItems != null && SelectedItems.Count > 1)
                        {
                            if (SelectedItems.Contains(item.DataItem))
                            {
                                item.IsSelected = true;
                            }
                            else
                            {
                                item.IsSelected = !item.IsSelected;
                            }
                        }
                        else
                        {
                            item.IsSelected = !item.IsSelected;
                        }

                        // The new selection is just this container, or nothing when it was toggled
                        // off. AddToSelectedItems deselects every other container.
                        var tempItems = new List<ModernListViewItem>();
                        if (item.IsSelected)
                        {
                            tempItems.Add(item);
                        }

                        AddToSelectedItems(tempItems);
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Acts only when exactly one container is selected. That container becomes SelectedItem,
        /// is scrolled to and takes keyboard focus.
        /// </summary>
        public void ScrollToItem()
        {
            if (itemContainersStorageSelected.Count == 1)
            {
                SelectedItem = itemContainersStorageSelected.FirstOrDefault();
                if (SelectedItem != null)
                {
                    MakeVisible(SelectedItem);
                    SelectedItem.Focus();
                }
            }
        }
        /// <summary>
        /// Marks the container selected and makes it the whole selection through
        /// AddToSelectedItems, which clears the flags of every other container.
        /// </summary>
        public void SelectedOneItem(ModernListViewItem item, bool value)
        {
            var tempItems = new List<ModernListViewItem>();
            {
                item.IsSelected = true;
                if (item.IsSelected)
                {
                    tempItems.Add(item);
                }
            }

            AddToSelectedItems(tempItems);
        }

        /// <summary>
        /// An index outside 0..Count-1 is ignored. Only the selected flags change here;
        /// SelectedItems is not rebuilt.
        /// </summary>
        public void SelectItem(int index)
        {
            if (ItemContainersStorage == null)
            {
                return;
            }

            if (ItemContainersStorage.Count > index && index >= 0)
            {
                if (SelectedItem != null)
                {
                    SelectedItem.IsSelected = false;
                }

                if (ItemContainersStorage[index] != null)
                {
                    ItemContainersStorage[index].IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Containers are regenerated and re-sorted only for a non-null list. The panel is refilled
        /// in every case.
        /// </summary>
        protected virtual void OnItemsChanged(List<object> oldValue, List<object> newValue)
        {
            if (newValue != null)
            {
                GenerateViewableItems();
            }

            ShowItems();
        }

        /// <summary>
        /// Rebuilds ItemContainersStorage and the filtered Items list from newValue. A different
        /// source object first discards all cached containers and their bindings, clears the
        /// selection and scrolls to the top. The same object passed again, as from a collection
        /// change or a filter change, keeps the cache, so surviving items keep their containers and
        /// state.
        /// </summary>
        protected virtual void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            if (oldValue != newValue)
            {
                if (itemContainersStorageCache != null)
                {
                    for (var i = 0; i < itemContainersStorageCache.Count; i++)
                    {
                        BindingOperations.ClearAllBindings(itemContainersStorageCache[i]);
                    }

                    itemContainersStorageCache.Clear();
                }

                // Replaces, not just empties, the cache and the selected list.
                itemContainersStorageCache = new List<ModernListViewItem>();
                itemContainersStorageSelected = new List<ModernListViewItem>();
                SelectedItem = null;
                if (mainItemsScroller != null)
                {
                    mainItemsScroller.ScrollToTop();
                }
            }

            if (ItemContainersStorage != null)
            {
                ItemContainersStorage.Clear();
            }

            // A new list object, so code holding the old ItemContainersStorage sees it emptied
            // rather than updated.
            ItemContainersStorage = new List<ModernListViewItem>();
            var objects = new List<object>();

            if (newValue != null)
            {
                foreach (var item in newValue)
                {
                    // With no criterion, or with a blank Filter, every item is kept. Otherwise the
                    // predicate decides item by item.
                    if (FilterCriterion == null)
                    {
                        objects.Add(item);
                        continue;
                    }

                    if (string.IsNullOrWhiteSpace(Filter))
                    {
                        objects.Add(item);
                        continue;
                    }

                    if (FilterCriterion(item, Filter))
                    {
                        objects.Add(item);
                    }
                }
            }

            // Items is still the previous filtered list here. When it was empty, the cache is
            // dropped and a collection forced before the new list is assigned.
            if (Items != null)
            {
                if (Items.Count == 0)
                {
                    if (itemContainersStorageCache != null)
                    {
                        itemContainersStorageCache.Clear();
                        GcCollect();
                    }
                }
            }

            // Always a new list, so the Items callback fires and regenerates the containers
            // through OnItemsChanged.
            Items = objects;
        }
        // Подключение к клавиатуре
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Handles keys in the preview phase, so the scroller and other handlers do not get the
            // keys marked handled here. Return raises EnterItemInvoked. Up and Down move a single
            // selection through storage order, and Space toggles the focused container.
            base.OnPreviewKeyDown(e);

            ModifierKeys keyModifier = e.KeyboardDevice.Modifiers;
            ModifierKeys modifiers = e.KeyboardDevice.Modifiers;

            switch (e.Key)
            {
                case Key.Return:

                    if (SelectedItem != null)
                    {
                        if (EnterItemInvoked != null)
                        {
                            EnterItemInvoked(SelectedItem);
                        }
                        // выбранный элемент
                    }

                    break;
                // When focus is on a container and nothing is selected, the first Down selects
                // that container alone instead of moving.
                case Key.Down: //  Down arrow key
                    if (e.OriginalSource is ModernListViewItem origItem)
                    {
                        if (SelectedItem == null)
                        {
                            origItem.IsSelected = true;
                            var tempItems = new List<ModernListViewItem>();
                            if (origItem.IsSelected)
                            {
                                tempItems.Add(origItem);
                            }

                            AddToSelectedItems(tempItems);
                            origItem.Focus();
                            e.Handled = true;
                            return;
                        }
                    }

                    ModernListViewItem currentlySelectedItem3 = SelectedItem;

                    if (currentlySelectedItem3 == null)
                    {
                        return;
                    }

                    // A SelectedItem that is not in storage gives -1, so Down moves to the first
                    // container. At the last container the selection stays and is only scrolled
                    // into view.
                    int currentIndex = ItemContainersStorage.IndexOf(currentlySelectedItem3);
                    // The next container replaces the whole selection, because AddToSelectedItems
                    // deselects anything not in the new list.
                    if (currentIndex < ItemContainersStorage.Count - 1)
                    {
                        ModernListViewItem newItem = ItemContainersStorage[currentIndex + 1];
                        var tempItems = new List<ModernListViewItem>();
                        newItem.IsSelected = true;
                        tempItems.Add(newItem);
                        AddToSelectedItems(tempItems);

                        MakeVisible(newItem);
                        newItem.Focus();
                    }
                    else
                    {
                        MakeVisible(currentlySelectedItem3);
                    }

                    e.Handled = true;
                    break;
                // Mirrors Down. Up from the first container, or from a SelectedItem not in storage
                // (index -1), only scrolls the current one into view.
                case Key.Up: //  Up arrow key
                    if (e.OriginalSource is ModernListViewItem originalOrig)
                    {
                        if (SelectedItem == null)
                        {
                            originalOrig.IsSelected = true;
                            var tempItems = new List<ModernListViewItem>();
                            if (originalOrig.IsSelected)
                            {
                                tempItems.Add(originalOrig);
                            }

                            AddToSelectedItems(tempItems);
                            originalOrig.Focus();
                            e.Handled = true;
                            return;
                        }
                    }

                    ModernListViewItem currentlySelectedItem2 = SelectedItem;

                    if (currentlySelectedItem2 == null)
                    {
                        return;
                    }

                    int currentIndex_ = ItemContainersStorage.IndexOf(currentlySelectedItem2);
                    if (currentIndex_ > 0)
                    {
                        ModernListViewItem newItem = ItemContainersStorage[currentIndex_ - 1];
                        var tempItems = new List<ModernListViewItem>();
                        newItem.IsSelected = true;
                        tempItems.Add(newItem);
                        AddToSelectedItems(tempItems);

                        MakeVisible(newItem);
                        newItem.Focus();
                    }
                    else
                    {
                        MakeVisible(currentlySelectedItem2);
                    }

                    e.Handled = true;
                    break;
                // Left and Right are swallowed so they do nothing inside the list.
                case Key.Left: //  Left arrow key
                    e.Handled = true;
                    break;
                case Key.Right: //  Right arrow key
                    e.Handled = true;
                    break;
                // Toggles the focused container with the same rule as a mouse click without Ctrl.
                // The result becomes the whole selection, then SpaceItemInvoked is raised for
                // SelectedItem when allowed.
                case Key.Space: //  Space key
                    if (e.OriginalSource is ModernListViewItem orig)
                    {
                        if (SelectedItems != null && SelectedItems.Count > 1)
                        {
                            if (SelectedItems.Contains(orig.DataItem))
                            {
                                orig.IsSelected = true;
                            }
                            else
                            {
                                orig.IsSelected = !orig.IsSelected;
                            }
                        }
                        else
                        {
                            orig.IsSelected = !orig.IsSelected;
                        }

                        var tempItems = new List<ModernListViewItem>();
                        if (orig.IsSelected)
                        {
                            tempItems.Add(orig);
                        }

                        AddToSelectedItems(tempItems);
                    }

                    if (CanCheckUncheck)
                    {
                        if (SelectedItem != null)
                        {
                            if (SpaceItemInvoked != null)
                            {
                                SpaceItemInvoked(SelectedItem);
                            }
                        }
                    }

                    // Always handled, so Space never reaches the scroller or other handlers.
                    e.Handled = true;
                    break;
            }
        }

        #endregion

        // Обработчики
        private void AddToSelectedItems(List<ModernListViewItem> items)
        {
            // Makes the list passed in the whole selection, unless it is larger than
            // SelectedItemsLimit. In that case newly proposed containers are unselected, the
            // previous selection is restored and the limit action runs. Either branch assigns a
            // new SelectedItems collection, which fires OnSelectedItemsChanged; that rebuilds the
            // internal list from the cache and, for a single selection, scrolls to it and focuses
            // it.
            if (itemContainersStorageSelected == null)
            {
                return;
            }

            List<ModernListViewItem> items1 = items;
            // A snapshot of the current selection to compare the proposal against.
            List<ModernListViewItem> items2 = itemContainersStorageSelected.ToList();
            if (items1 != null && items2 != null)
            {
                var defLimit = SelectedItemsLimit;
                // Example: limit 2, two selected, and a Ctrl-click proposes three. Since 3 > 2,
                // the newcomer is unselected, the old two are re-selected, and the action runs.
                if (items1.Count > SelectedItemsLimit)
                {
                    foreach (var item in items1.Except(items2).ToList())
                    {
                        item.IsSelected = false;
                    }

                    foreach (var item in items2)
                    {
                        item.IsSelected = true;
                    }

                    itemContainersStorageSelected = new List<ModernListViewItem>(items2);
                    SelectedItems = new ObservableCollection<object>(itemContainersStorageSelected
                        .Select(data => data.DataItem).ToList());
                    if (SelectedItemsLimitAction != null)
                    {
                        SelectedItemsLimitAction();
                    }
                }
                else
                {
                    // Containers in the old selection but not in the proposal lose their flag.
                    foreach (var item in items2.Except(items1).ToList())
                    {
                        item.IsSelected = false;
                    }

                    // Proposed containers whose flag is false, such as one just toggled off, are
                    // dropped.
                    items1 = items1.Where(it => it.IsSelected).ToList();
                    itemContainersStorageSelected = new List<ModernListViewItem>(
                        items1);
                    SelectedItems = new ObservableCollection<object>(itemContainersStorageSelected
                        .Select(data => data.DataItem).ToList());
                }
            }

            // An empty result clears SelectedItem. A non-empty one leaves SelectedItem to the
            // SelectedItems callback.
            if (SelectedItems.Count == 0)
            {
                SelectedItem = null;
            }
        }

        /// <summary>
        /// Sums row heights of the first n containers in storage order, counting selected ones at
        /// SelectedItemHeight. An n of zero or less gives 0, and an n past the end is clamped to
        /// Count.
        /// </summary>
        private double ComputeFirstNItemsHeight(int n)
        {
            double retval = 0;
            for (int i = 0; i < n && i < ItemContainersStorage.Count; i++)
            {
                retval += GetItemHeight(ItemContainersStorage[i]);
            }

            return retval;
        }

        private double ComputeItemsHeight()
        {
            return ComputeFirstNItemsHeight(ItemContainersStorage.Count);
        }

        /// <summary>
        /// Forces a full blocking collection, waits, and collects again. Called only after the
        /// container cache was emptied.
        /// </summary>
        private void GcCollect()
        {
            GC.Collect();
            GCNotificationStatus s = GC.WaitForFullGCComplete();
            GC.Collect();
        }

        /// <summary>
        /// Refills storage from the filtered Items, reusing cached containers, then re-applies the
        /// current sort expression and direction.
        /// </summary>
        private void GenerateViewableItems()
        {
            IEnumerable itemsCollection = Items;
            // Clears the existing list in place, so this requires ItemContainersStorage to be
            // non-null.
            ItemContainersStorage.Clear();
            ItemContainersStorage.AddRange(GenerateViewableItems(itemsCollection, null));
            Sort(SortExpression, sortAscending);
        }

        /// <summary>
        /// A lazy iterator: AddRange in the caller enumerates it at once, and the cache grows as it
        /// goes.
        /// </summary>
        private IEnumerable<ModernListViewItem> GenerateViewableItems(IEnumerable itemsCollection,
            CleanMyPCTreeListViewItem parent)
        {
            if (itemsCollection != null)
            {
                foreach (var item in itemsCollection)
                {
                    ModernListViewItem tlvi;
                    // == on object compares references, so a data item that is equal but a
                    // different instance, or a boxed value, gets a new container. The linear Find
                    // costs one scan of the cache per item.
                    if ((tlvi = itemContainersStorageCache.Find(tlvi_ => tlvi_.DataItem == item)) == null)
                    {
                        tlvi = new ModernListViewItem(item, this);
                        itemContainersStorageCache.Add(tlvi);
                    }

                    yield return tlvi;
                }
            }
        }

        /// <summary>
        /// Selected rows count as SelectedItemHeight in every height sum: MakeVisible,
        /// GetVisibleItems and ComputeItemsHeight.
        /// </summary>
        private double GetItemHeight(ModernListViewItem item)
        {
            // Определение высоты элемента, в зависимости от  выбора

            if (item.IsSelected)
                return SelectedItemHeight;
            else
                return ItemHeight;
        }

        /// <summary>
        /// Returns the containers whose cumulative height falls between the two bounds. The first
        /// loop skips rows until the top bound is reached; the second collects rows until the lower
        /// bound is passed. Example with all rows 48 high: bounds 336 and 864 skip rows 0–6 and
        /// return rows 7–17.
        /// </summary>
        private List<ModernListViewItem> GetVisibleItems(double topSpaceHeight, double topSpaceAndVisibleSpaceHeight)
        {
            double height = 0;
            int i;
            for (i = 0; i < ItemContainersStorage.Count && height < topSpaceHeight; i++)
            {
                height += GetItemHeight(ItemContainersStorage[i]);
            }

            // The capacity is only a hint. In the example, 864 / 48 = 18 slots are reserved for 11
            // items.
            var items = new List<ModernListViewItem>((int) (topSpaceAndVisibleSpaceHeight / ItemHeight));
            for (; i < ItemContainersStorage.Count && height < topSpaceAndVisibleSpaceHeight; i++)
            {
                height += GetItemHeight(ItemContainersStorage[i]);
                items.Add(ItemContainersStorage[i]);
            }

            return items;
        }

        /// <summary>
        /// Reacts only to vertical offset or viewport height changes. Extent-only changes, such as
        /// those from ShowItems resizing the spacers, do not trigger it again.
        /// </summary>
        private void MainItemsScrollerScrollChanged(object sender, ScrollChangedEventArgs e) // Реагирование на скроллинг
        {
            if (e.ViewportHeightChange != 0 || e.VerticalChange != 0)
            {
                ShowItems();
            }
        }

        private void OnAlternatingBackgroundChanged(Brush oldValue, Brush newValue)
        {
            DrawBackground();
        }

        /// <summary>
        /// Realizes only the containers near the viewport. The top and bottom spacers are sized in
        /// whole ItemHeight rows, with three extra rows kept realized on each side. The panel's
        /// children are then changed to the new visible run, reusing any overlapping run of
        /// containers already in place.
        /// </summary>
        private void ShowItems() // Видимость элементов
        {
            // Does nothing before the template is applied, while the viewport has zero height, or
            // before any ItemsSource has been set.
            if (mainItemsScroller != null && hostItemsPanel != null && mainItemsScroller.ViewportHeight > 0 &&
                ItemContainersStorage != null)
            {
                double height = ComputeItemsHeight();

                double itemHeight = ItemHeight;
                // Example: ItemHeight 48, offset 480, viewport 240, 100 rows (height 4800). The
                // top spacer is (floor(480 / 48) - 3) × 48 = 336, and the bottom is (floor(4080 /
                // 48) - 3) × 48 = 3936. Rows 7–17 are realized, which is the 5 visible rows plus 3
                // on each side.
                double hiddenItemsOnTopHeight =
                    Math.Max((Math.Floor(mainItemsScroller.VerticalOffset / itemHeight) - 3) * itemHeight, 0);
                double hiddenItemsOnBottomHeight =
                    Math.Max((Math.Floor(
                        (height - mainItemsScroller.VerticalOffset - mainItemsScroller.ViewportHeight) /
                        itemHeight) - 3) * itemHeight, 0);

                hiddenItemsOnTop.Height = hiddenItemsOnTopHeight;
                hiddenItemsOnBottom.Height = hiddenItemsOnBottomHeight;

                // The visible range runs from the top spacer's height to the total height minus
                // the bottom spacer's height.
                List<ModernListViewItem> visibleItems =
                    GetVisibleItems(hiddenItemsOnTopHeight, height - hiddenItemsOnBottomHeight);

                // These indices describe the run of containers shared by the panel and the new
                // visible list. The Removed indices point into panel children, where index 0 is
                // the top spacer; the Inserted indices point into visibleItems.
                int commonItemIndex = -1,
                    commonItemPanelIndex = -1,
                    firstNewItemRemovedIndex = -1,
                    secondNewItemRemovedIndex = -1,
                    firstNewItemInsertedIndex = -1,
                    secondNewItemInsertedIndex = -1;

                if (visibleItems.Count > 0)
                {
                    // check if we have at least two common items
                    if (hostItemsPanel.Children.Count > 2)
                    {
                        // When the new list is at least as long as the current set of realized
                        // containers, its middle item is looked up in the panel and used as the
                        // anchor.
                        if (visibleItems.Count >= hostItemsPanel.Children.Count - 2)
                        {
                            commonItemIndex = visibleItems.Count / 2;
                            commonItemPanelIndex =
                                hostItemsPanel.Children.IndexOf(visibleItems[commonItemIndex]);

                            if (commonItemPanelIndex >= 0)
                            {
                                firstNewItemInsertedIndex = commonItemIndex - 1;
                                firstNewItemRemovedIndex = commonItemPanelIndex - 1;
                                // Extends the match backward while both sequences agree, never
                                // stepping onto the top spacer at panel index 0. The increments
                                // afterwards leave the first indices on the first matching pair.
                                for (;
                                    firstNewItemRemovedIndex >= 1 && firstNewItemInsertedIndex >= 0;
                                    firstNewItemInsertedIndex--, firstNewItemRemovedIndex--)
                                {
                                    if (visibleItems[firstNewItemInsertedIndex] !=
                                        hostItemsPanel.Children[firstNewItemRemovedIndex])
                                    {
                                        break;
                                    }
                                }

                                firstNewItemRemovedIndex++;
                                firstNewItemInsertedIndex++;

                                secondNewItemInsertedIndex = commonItemIndex + 1;
                                secondNewItemRemovedIndex = commonItemPanelIndex + 1;
                                // Extends the match forward, stopping before the bottom spacer at
                                // Count - 1. The decrements afterwards leave the second indices on
                                // the last matching pair.
                                while (secondNewItemRemovedIndex < hostItemsPanel.Children.Count - 1 &&
                                       secondNewItemInsertedIndex < visibleItems.Count)
                                {
                                    if (visibleItems[secondNewItemInsertedIndex] !=
                                        hostItemsPanel.Children[secondNewItemRemovedIndex])
                                    {
                                        break;
                                    }

                                    secondNewItemInsertedIndex++;
                                    secondNewItemRemovedIndex++;
                                }

                                secondNewItemRemovedIndex--;
                                secondNewItemInsertedIndex--;
                            }

                            // A shared run of two or fewer items, or no anchor at all (both
                            // indices still -1), falls back to rebuilding the panel in full.
                            if (secondNewItemInsertedIndex - firstNewItemInsertedIndex <= 1)
                            {
                                commonItemIndex = -1;
                            }
                        }
                        else
                        {
                            // The new list is shorter, so the anchor is the panel child at the
                            // middle. In this branch the roles swap: commonItemIndex indexes the
                            // panel and commonItemPanelIndex indexes visibleItems. With one
                            // realized container the middle index is 0, the top spacer, so no
                            // match is found.
                            commonItemIndex = (hostItemsPanel.Children.Count - 2) / 2;
                            commonItemPanelIndex =
                                visibleItems.IndexOf(hostItemsPanel.Children[commonItemIndex] as ModernListViewItem);

                            if (commonItemPanelIndex >= 0)
                            {
                                firstNewItemInsertedIndex = commonItemPanelIndex - 1;
                                firstNewItemRemovedIndex = commonItemIndex - 1;
                                for (;
                                    firstNewItemRemovedIndex >= 1 && firstNewItemInsertedIndex >= 0;
                                    firstNewItemInsertedIndex--, firstNewItemRemovedIndex--)
                                {
                                    if (visibleItems[firstNewItemInsertedIndex] !=
                                        hostItemsPanel.Children[firstNewItemRemovedIndex])
                                    {
                                        break;
                                    }
                                }

                                firstNewItemRemovedIndex++;
                                firstNewItemInsertedIndex++;

                                secondNewItemInsertedIndex = commonItemPanelIndex + 1;
                                secondNewItemRemovedIndex = commonItemIndex + 1;
                                while (secondNewItemRemovedIndex < hostItemsPanel.Children.Count - 1 &&
                                       secondNewItemInsertedIndex < visibleItems.Count)
                                {
                                    if (visibleItems[secondNewItemInsertedIndex] !=
                                        hostItemsPanel.Children[secondNewItemRemovedIndex])
                                    {
                                        break;
                                    }

                                    secondNewItemInsertedIndex++;
                                    secondNewItemRemovedIndex++;
                                }

                                secondNewItemRemovedIndex--;
                                secondNewItemInsertedIndex--;
                            }

                            if (secondNewItemInsertedIndex - firstNewItemInsertedIndex <= 1)
                            {
                                commonItemIndex = -1;
                            }
                        }
                    }
                }


                // Keeps the matched run and replaces only what lies around it. Example: panel
                // [top, A, B, C, D, bottom] with visible [B, C, D, E] matches B..D, removes A,
                // inserts nothing in front and inserts E before the bottom spacer.
                if (commonItemIndex >= 0 && commonItemPanelIndex >= 0)
                {
                    // items must be exchanged
                    var oldIndex = hostItemsPanel.Children.Count - 1;

                    // Removes the children between the top spacer and the start of the run.
                    if (firstNewItemRemovedIndex > 1)
                    {
                        hostItemsPanel.Children.RemoveRange(1, firstNewItemRemovedIndex - 1);
                    }

                    var firstLastIndex = hostItemsPanel.Children.Count - 1;
                    // Moves the run's end index back by the number of children just removed.
                    secondNewItemRemovedIndex += firstLastIndex - oldIndex;
                    // Removes the children between the end of the run and the bottom spacer.
                    if (secondNewItemRemovedIndex < hostItemsPanel.Children.Count - 2)
                    {
                        hostItemsPanel.Children.RemoveRange(secondNewItemRemovedIndex + 1,
                            hostItemsPanel.Children.Count - secondNewItemRemovedIndex - 2);
                    }

                    // Inserts the visible items that come before the run, starting just after the
                    // top spacer.
                    for (int i = 0; i < firstNewItemInsertedIndex; i++)
                    {
                        hostItemsPanel.Children.Insert(i + 1, visibleItems[i]);
                    }

                    // Trailing items go in just before the bottom spacer, in order.
                    int addIndex = hostItemsPanel.Children.Count - 1;
                    var j = 0;
                    for (int i = secondNewItemInsertedIndex + 1; i < visibleItems.Count; i++)
                    {
                        hostItemsPanel.Children.Insert(j + addIndex, visibleItems[i]);
                        j++;
                    }
                }
                else
                {
                    // Full rebuild: everything between the spacers is removed and all visible
                    // items are inserted in order.
                    hostItemsPanel.Children.RemoveRange(1, hostItemsPanel.Children.Count - 2);
                    for (int i = 0; i < visibleItems.Count; i++)
                    {
                        hostItemsPanel.Children.Insert(i + 1, visibleItems[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Sets SortExpression and, when it is non-empty, reorders ItemContainersStorage by that
        /// property of each data item. It returns true for any non-empty expression, even when
        /// nothing was reordered, and never refreshes the panel itself. A null direction counts as
        /// ascending.
        /// </summary>
        private bool Sort(string sortExpression = "", bool? ascending = false)
        {
            if (ascending == null)
            {
                ascending = true;
            }

            // Stored even when empty, so an empty expression also clears the current sort.
            SortExpression = sortExpression;
            if (!string.IsNullOrEmpty(SortExpression))
            {
                sortAscending = ascending.Value;
                // The property is looked up on the first container's data item, so every data item
                // must expose it.
                ModernListViewItem sample = ItemContainersStorage?.FirstOrDefault();
                if (sample != null)
                {
                    PropertyInfo propertyInfo = null;
                    Type type = sample.DataItem.GetType();
                    // Looks the name up on the runtime type, then moves to base types while they
                    // still expose it. The PropertyInfo kept comes from the highest base type that
                    // has that name.
                    do
                    {
                        if (type == null)
                        {
                            break;
                        }

                        propertyInfo = type.GetProperty(sortExpression);
                        type = type.BaseType;
                        if (type == null)
                        {
                            break;
                        }
                    } while (type.GetProperty(sortExpression) != null);

                    // The ordering uses the default object comparer, so the values must be
                    // mutually comparable. A property that is not found leaves the order
                    // unchanged.
                    if (propertyInfo != null)
                    {
                        // Assigns a new sorted list to ItemContainersStorage instead of sorting
                        // the old one in place.
                        if (sortAscending)
                        {
                            ItemContainersStorage = ItemContainersStorage
                                .OrderBy(x => propertyInfo.GetValue(x.DataItem, null)).ToList();
                        }
                        else
                        {
                            ItemContainersStorage = ItemContainersStorage
                                .OrderByDescending(x => propertyInfo.GetValue(x.DataItem, null)).ToList();
                        }
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Rebuilds after any change to an observable ItemsSource, whatever the action, and also
        /// runs for Filter changes with a null sender.
        /// </summary>
        private void UpdatableChildCollectionCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // вроде как решение проблемы с обновлением Grid при меняющейся ItemsSource
            if (sender != null)
            {
                // A real collection change (non-null sender) clears the whole selection. A filter
                // change keeps it.
                if (SelectedItem != null)
                {
                    SelectedItem.IsSelected = false;
                    SelectedItem = null;
                }

                if (SelectedItems != null)
                {
                    AddToSelectedItems(new List<ModernListViewItem>());
                }
            }

            var previous = ItemsSource;
            // Passing the same object as old and new keeps the container cache, so surviving items
            // are refiltered and re-shown with their existing containers.
            OnItemsSourceChanged(previous, previous);
        }

        /// <summary>
        /// Rebuilds the selected containers from data items. The matching uses the list's own
        /// Contains, and the order follows the cache, not the incoming list.
        /// </summary>
        private void UpdateStorageSelected(IList newValue)
        {
            itemContainersStorageSelected = new List<ModernListViewItem>(itemContainersStorageCache.Where(item =>
                //и получает из SelectedItems
                newValue.Contains(item.DataItem)));
        }
    }
}
