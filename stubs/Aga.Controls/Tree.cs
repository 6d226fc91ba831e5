// Stand-in for the Aga.Controls tree list (a WPF list view that shows a tree of nodes), which the
// registry does not serve. Only what the program uses: the list and its selected nodes, a node's
// tag and its removal from the tree, and the arguments of a mouse-up on an item.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Aga.Controls.Tree
{
    /// <summary>
    /// A list view whose items are the tree's nodes; SelectedItems holds the selected ones.
    /// </summary>
    public class TreeList : ListView
    {
    }

    /// <summary>
    /// One node of the tree; Tag holds the object it shows.
    /// </summary>
    public class TreeNode
    {
        public TreeNode(TreeNode parent, object tag)
        {
            Parent = parent;
            Tag = tag;
            parent?.Nodes.Add(this);
        }

        public TreeNode Parent { get; private set; }

        public ObservableCollection<TreeNode> Nodes { get; } = new ObservableCollection<TreeNode>();

        public object Tag { get; set; }

        /// <summary>
        /// Takes the node, with its children, out of its parent's nodes.
        /// </summary>
        public void Remove()
        {
            Parent?.Nodes.Remove(this);
            Parent = null;
        }
    }

    public class ItemMouseUpEventArgs : EventArgs
    {
        public ItemMouseUpEventArgs(FrameworkElement item, MouseButtonEventArgs e)
        {
            Item = item;
            this.e = e;
        }

        public FrameworkElement Item { get; }

        public MouseButtonEventArgs e { get; }
    }
}
