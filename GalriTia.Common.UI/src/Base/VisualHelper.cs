using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace GalriTia.Common.UI.Base
{
    /// <summary>
    /// Walks the visual tree up and down.
    /// </summary>
    public static class VisualHelper
    {
        /// <summary>
        /// The element and all its visual descendants, depth first; nothing for no element (an
        /// item container that is not generated).
        /// </summary>
        public static IEnumerable<DependencyObject> GetFullTree(DependencyObject element)
        {
            if (element == null)
                yield break;
            yield return element;
            int count = VisualTreeHelper.GetChildrenCount(element);
            for (int i = 0; i < count; i++)
            {
                foreach (DependencyObject descendant in GetFullTree(VisualTreeHelper.GetChild(element, i)))
                    yield return descendant;
            }
        }

        public static IEnumerable<T> FindVisualChildren<T>(this DependencyObject element) where T : DependencyObject
        {
            return GetFullTree(element).Skip(1).OfType<T>();
        }

        public static T FindVisualChild<T>(this DependencyObject element) where T : DependencyObject
        {
            return element.FindVisualChildren<T>().FirstOrDefault();
        }

        public static T FindVisualAncestor<T>(this DependencyObject element) where T : DependencyObject
        {
            DependencyObject parent = VisualTreeHelper.GetParent(element);
            while (parent != null && !(parent is T))
                parent = VisualTreeHelper.GetParent(parent);
            return (T)parent;
        }

        /// <summary>
        /// True when descendant lies below ancestor in the visual tree.
        /// </summary>
        public static bool IsVisualAncestor(this DependencyObject ancestor, DependencyObject descendant)
        {
            for (DependencyObject parent = VisualTreeHelper.GetParent(descendant); parent != null; parent = VisualTreeHelper.GetParent(parent))
            {
                if (parent == ancestor)
                    return true;
            }
            return false;
        }
    }
}
