/*
 * Keeps a bindable SelectedItem dependency property in step with a TreeView's own read-only
 * selection, in both directions. When the user selects a node, the tree raises
 * SelectedItemChanged, and its handler writes the new data item into the property. When the
 * property changes, for example from a binding, the change callback finds that item's TreeViewItem
 * container and selects it, or clears every realized container when the value is null. Selecting a
 * container raises SelectedItemChanged again, which writes back the same item.
 */
using System.Windows;
using System.Windows.Controls;

namespace GalriTia.Common.UI.Behaviors
{
    public class TreeViewSelectedItemBehavior : BehaviorBase<TreeView>
    {
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(TreeViewSelectedItemBehavior), new UIPropertyMetadata(null, OnSelectedItemChanged));

        private static void OnSelectedItemChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var behavior = (TreeViewSelectedItemBehavior)sender;
            behavior.ChangeSelectedItem(e.NewValue);
        }
        
        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// Removing the handler before adding it keeps a single subscription when the tree is
        /// loaded more than once.
        /// </summary>
        protected override void OnLoaded()
        {
            AssociatedObject.SelectedItemChanged -= OnTreeViewSelectedItemChanged;
            AssociatedObject.SelectedItemChanged += OnTreeViewSelectedItemChanged;
        }

        protected override void OnUnloaded()
        {
            AssociatedObject.SelectedItemChanged -= OnTreeViewSelectedItemChanged;
        }

        private void OnTreeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            SelectedItem = e.NewValue;
        }

        /// <summary>
        /// Items without a generated container, such as children of a collapsed node, can't be
        /// found, so the request is dropped without selecting anything.
        /// </summary>
        private void ChangeSelectedItem(object selectedItem)
        {
            TreeView tv = AssociatedObject;
            if(selectedItem == null)
            {
                foreach (var item in tv.Items)
                {
                    UnSelectTreeViewItem(item, tv.ItemContainerGenerator);
                }
                return;
            }
            // The tree's own generator only knows top-level items, and nested items belong to
            // their parent's generator, so a miss here falls back to a recursive search.
            var tvi = (TreeViewItem)tv.ItemContainerGenerator.ContainerFromItem(selectedItem);
            if(tvi == null)
            {
                tvi = GetTreeViewItem(tv.ItemContainerGenerator, tv.Items, selectedItem);
                if(tvi == null) return;
            }
            tvi.IsSelected = true;
        }

        /// <summary>
        /// Recursion descends only through realized containers, so deselection stops at branches
        /// whose containers were never created.
        /// </summary>
        private void UnSelectTreeViewItem(object item, ItemContainerGenerator itemContainerGenerator)
        {
            var tvi = (TreeViewItem)itemContainerGenerator.ContainerFromItem(item);
            if (tvi == null) return;
            tvi.IsSelected = false;
            foreach (var child in tvi.Items)
            {
                UnSelectTreeViewItem(child, tvi.ItemContainerGenerator);
            }
        }

        /// <summary>
        /// Searches depth-first: for each realized container it checks that node's direct children,
        /// then searches below them, and returns the first match or null.
        /// </summary>
        private TreeViewItem GetTreeViewItem(ItemContainerGenerator itemContainerGenerator, ItemCollection items, object selectedItem)
        {
            foreach (var item in items)
            {
                var treeViewItem = itemContainerGenerator.ContainerFromItem(item) as TreeViewItem;
                if (treeViewItem != null)
                {
                    var child = treeViewItem.ItemContainerGenerator.ContainerFromItem(selectedItem);
                    if (child != null) return child as TreeViewItem;
                    child = GetTreeViewItem(treeViewItem.ItemContainerGenerator, treeViewItem.Items, selectedItem);
                    if (child != null) return child as TreeViewItem;
                }
            }
            return null;
        }
    }
}
