/*
 * A row control for a custom list view that holds one data object and passes its selection changes
 * and mouse input to the owning CleanMyPCListView, which decides what they mean. Its column set
 * and row heights are bound to the parent's properties, so each row follows the parent's layout
 * settings. Mouse events are filtered first. Presses, clicks and double-clicks that come from a
 * CheckBox or ColoredButton inside the row, or from parts of their templates, are not passed on,
 * so those inner controls can be used without the parent acting on the row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace CleanMyPC.Controls
{
    #region свойства
        public class CleanMyPCListViewItem : Control
        {
            /// <summary>
            /// All dependency properties are registered here, which is why their readonly fields
            /// have no initializer. Overriding DefaultStyleKey makes WPF look up the theme style
            /// keyed by this type.
            /// </summary>
            static CleanMyPCListViewItem()
            {
                DefaultStyleKeyProperty.OverrideMetadata(typeof(CleanMyPCListViewItem), new FrameworkPropertyMetadata(typeof(CleanMyPCListViewItem)));

                // A binding on IsSelected writes back to its source by default. Each change, from
                // a binding or from code, reaches OnIsSelectedChanged.
                IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(CleanMyPCListViewItem),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsSelectedChanged));

                DataItemProperty = DependencyProperty.Register("DataItem", typeof(object), typeof(CleanMyPCListViewItem), new UIPropertyMetadata(null));
                ColumnsProperty = DependencyProperty.Register("Columns", typeof(GridViewColumnCollection), typeof(CleanMyPCListViewItem), new FrameworkPropertyMetadata(new GridViewColumnCollection()));
                // Both heights default to 48 only until the constructor's bindings take the
                // parent's values.
                ItemHeightProperty = DependencyProperty.Register("ItemHeight", typeof(Double), typeof(CleanMyPCListViewItem), new UIPropertyMetadata((Double)48));
                SelectedItemHeightProperty = DependencyProperty.Register("SelectedItemHeight", typeof(Double), typeof(CleanMyPCListViewItem), new UIPropertyMetadata((Double)48));
            }
            /// <summary>
            /// ParentListView is assigned before the bindings because they use it as their Source.
            /// Every mouse and selection handler below also calls it, so it must not be null.
            /// </summary>
            public CleanMyPCListViewItem(object dataItem, CleanMyPCListView parentTreeListView)
            {
                DataItem = dataItem;
                ParentListView = parentTreeListView;

                SetBinding(ColumnsProperty, new Binding("Columns") { Source = ParentListView });
                SetBinding(ItemHeightProperty, new Binding("ItemHeight") { Source = ParentListView });
                SetBinding(SelectedItemHeightProperty, new Binding("SelectedItemHeight") { Source = ParentListView });
            }
            public readonly CleanMyPCListView ParentListView;

            #region IsSelected

            public static readonly DependencyProperty IsSelectedProperty;

            public bool IsSelected
            {
                get { return (bool)GetValue(IsSelectedProperty); }
                set { SetValue(IsSelectedProperty, value); }
            }

            /// <summary>
            /// Unpacks the boxed old and new bool values and hands them to the virtual instance
            /// method, so subclasses can extend the reaction.
            /// </summary>
            private static void OnIsSelectedChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
            {
                CleanMyPCListViewItem sourceObject = (CleanMyPCListViewItem)sender;
                bool newValue = (bool)e.NewValue;
                bool oldValue = (bool)e.OldValue;
                sourceObject.OnIsSelectedChanged(oldValue, newValue);
            }
            protected virtual void OnIsSelectedChanged(bool oldValue, bool newValue)
            {
                ParentListView.OnChildIsSelectedChanged(this, oldValue, newValue);
            }
            #endregion
            #region DataItem
            public static readonly DependencyProperty DataItemProperty;

            public object DataItem
            {
                get { return GetValue(DataItemProperty); }
                set { SetValue(DataItemProperty, value); }
            }

            #endregion


            /// <summary>
            /// Uses the preview event so the parent sees the press before inner elements handle it.
            /// The Ctrl and Shift state is read at the moment of the press and passed along with
            /// it.
            /// </summary>
            protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
            {
                base.OnPreviewMouseDown(e);

                if (NotIgnoredSourceType(e.Source, e.OriginalSource))
                    if (e.ChangedButton == MouseButton.Left || e.ChangedButton == MouseButton.Right)
                    {
                        bool ctrlDown = (Keyboard.Modifiers & ModifierKeys.Control) != 0;
                        bool shiftDown = (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
                        ParentListView.OnChildPreviewMouseDown(this, e, ctrlDown, shiftDown);
                    }
            }
            protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
            {
                base.OnMouseDoubleClick(e);

                if (NotIgnoredSourceType(e.Source, e.OriginalSource))
                    ParentListView.OnChildMouseDoubleClick(this, e);
            }
            /// <summary>
            /// Types are matched exactly by GetType, so a class derived from CheckBox or
            /// ColoredButton is not ignored.
            /// </summary>
            static List<Type> IgnoreMouseClickTypes = new List<Type>() { typeof(System.Windows.Controls.CheckBox), typeof(Controls.Buttons.ColoredButton) };
            /// <summary>
            /// Walks up the visual tree from the element actually hit to the element that raised
            /// the event. It rejects the event if any step, or any templated parent of a step, is
            /// an ignored type. For example, a click on a Border inside a CheckBox's template has
            /// that CheckBox as TemplatedParent, so CheckTemplatedParents returns false and nothing
            /// is passed on.
            /// </summary>
            private bool NotIgnoredSourceType(object source, object originalSource)
            {
                DependencyObject originalSourceDo = originalSource as DependencyObject;

                while (originalSourceDo != null && originalSourceDo != source)
                {
                    if (IgnoreMouseClickTypes.Contains(originalSourceDo.GetType()))
                        return false;

                    if (!CheckTemplatedParents(originalSourceDo))
                        return false;

                    originalSourceDo = VisualTreeHelper.GetParent(originalSourceDo);
                }
                // After the loop, originalSourceDo is either the source itself or null if the walk
                // ran out of parents. Null passes the templated-parent check, and the source's own
                // type is tested last.
                if (CheckTemplatedParents(originalSourceDo))
                    return !IgnoreMouseClickTypes.Contains(source.GetType());

                return false;
            }
            /// <summary>
            /// Follows the TemplatedParent chain rather than the visual tree, which catches
            /// elements generated by a control template. A null or non-FrameworkElement start
            /// returns true.
            /// </summary>
            private bool CheckTemplatedParents(DependencyObject current)
            {
                FrameworkElement currentFe = current as FrameworkElement;
                while (currentFe != null)
                {
                    if (IgnoreMouseClickTypes.Contains(currentFe.GetType()))
                        return false;

                    currentFe = currentFe.TemplatedParent as FrameworkElement;
                }

                return true;
            }
            /// <summary>
            /// Right and left button releases go to different parent methods, and both use the same
            /// filter as the press.
            /// </summary>
            protected override void OnMouseRightButtonUp(MouseButtonEventArgs e)
            {
                base.OnMouseRightButtonUp(e);
                if (NotIgnoredSourceType(e.Source, e.OriginalSource))
                    ParentListView.OnChildMouseRightButtonUp(this, e);
            }
            protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
            {
                base.OnMouseLeftButtonUp(e);

                if (NotIgnoredSourceType(e.Source, e.OriginalSource))
                    ParentListView.OnChildMouseClick(this, e);
            }
            #region Columns
            public static readonly DependencyProperty ColumnsProperty;

            #endregion

            #region ItemHeight
            public static readonly DependencyProperty ItemHeightProperty;
            #endregion

            #region SelectedItemHeight
            public static readonly DependencyProperty SelectedItemHeightProperty;
            #endregion
        }

        #endregion
}
