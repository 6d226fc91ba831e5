using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace CleanMyPC.Controls
{
    /// <summary>
    /// Row control of a <see cref="ModernListView"/> for one data item, as CleanMyPCListViewItem is
    /// for CleanMyPCListView: clicks and selection changes go to the owning list, except clicks
    /// that start inside a CheckBox or ColoredButton.
    /// </summary>
    public class ModernListViewItem : Control
    {
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected",
            typeof(bool), typeof(ModernListViewItem),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsSelectedChanged));

        public static readonly DependencyProperty DataItemProperty = DependencyProperty.Register("DataItem",
            typeof(object), typeof(ModernListViewItem), new UIPropertyMetadata(null));

        public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register("Columns",
            typeof(GridViewColumnCollection), typeof(ModernListViewItem), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty ItemHeightProperty = DependencyProperty.Register("ItemHeight",
            typeof(double), typeof(ModernListViewItem), new UIPropertyMetadata(48.0));

        public static readonly DependencyProperty SelectedItemHeightProperty = DependencyProperty.Register("SelectedItemHeight",
            typeof(double), typeof(ModernListViewItem), new UIPropertyMetadata(48.0));

        private static readonly List<Type> IgnoreMouseClickTypes = new List<Type> { typeof(CheckBox), typeof(Buttons.ColoredButton) };

        public readonly ModernListView ParentListView;

        static ModernListViewItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ModernListViewItem), new FrameworkPropertyMetadata(typeof(ModernListViewItem)));
        }

        public ModernListViewItem(object dataItem, ModernListView parentListView)
        {
            DataItem = dataItem;
            ParentListView = parentListView;
            SetBinding(ColumnsProperty, new Binding("Columns") { Source = parentListView });
            SetBinding(ItemHeightProperty, new Binding("ItemHeight") { Source = parentListView });
            SetBinding(SelectedItemHeightProperty, new Binding("SelectedItemHeight") { Source = parentListView });
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public object DataItem
        {
            get { return GetValue(DataItemProperty); }
            set { SetValue(DataItemProperty, value); }
        }

        private static void OnIsSelectedChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var item = (ModernListViewItem)sender;
            item.ParentListView.OnChildIsSelectedChanged(item, (bool)e.OldValue, (bool)e.NewValue);
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            if (NotIgnoredSource(e.Source, e.OriginalSource) &&
                (e.ChangedButton == MouseButton.Left || e.ChangedButton == MouseButton.Right))
            {
                ParentListView.OnChildPreviewMouseDown(this, e, (Keyboard.Modifiers & ModifierKeys.Control) != 0,
                    (Keyboard.Modifiers & ModifierKeys.Shift) != 0);
            }
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (NotIgnoredSource(e.Source, e.OriginalSource))
                ParentListView.OnChildMouseDoubleClick(this, e);
        }

        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonUp(e);
            if (NotIgnoredSource(e.Source, e.OriginalSource))
                ParentListView.OnChildMouseRightButtonUp(this, e);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (NotIgnoredSource(e.Source, e.OriginalSource))
                ParentListView.OnChildMouseClick(this, e);
        }

        /// <summary>
        /// False when the element hit, or any element between it and the source (their templated
        /// parents included), is one of the ignored control types.
        /// </summary>
        private static bool NotIgnoredSource(object source, object originalSource)
        {
            var current = originalSource as DependencyObject;
            while (current != null && current != source)
            {
                if (IsIgnored(current))
                    return false;
                current = VisualTreeHelper.GetParent(current);
            }

            return !IsIgnored(current) && !IgnoreMouseClickTypes.Contains(source.GetType());
        }

        private static bool IsIgnored(DependencyObject element)
        {
            if (element != null && IgnoreMouseClickTypes.Contains(element.GetType()))
                return true;
            for (var fe = element as FrameworkElement; fe != null; fe = fe.TemplatedParent as FrameworkElement)
            {
                if (IgnoreMouseClickTypes.Contains(fe.GetType()))
                    return true;
            }

            return false;
        }
    }
}
