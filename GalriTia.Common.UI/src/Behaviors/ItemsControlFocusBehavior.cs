/*
 * Moves keyboard focus to the first or last item of an ItemsControl each time its item container
 * generator finishes generating containers. When FocusOnType is set, focus goes instead to a
 * descendant of that item's container with that exact type. The status handler is hooked in
 * OnLoaded and unhooked in OnUnloaded.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using GalriTia.Common.UI.Base;

namespace GalriTia.Common.UI.Behaviors
{
    public class ItemsControlFocusBehavior : BehaviorBase<ItemsControl>
    {
        public System.Type FocusOnType { get; set; }

        public ItemFocusMode Mode { get; set; }

        protected override void OnLoaded()
        {
            AssociatedObject.ItemContainerGenerator.StatusChanged += OnItemContainerGeneratorStatusChanged;
        }

        protected override void OnUnloaded()
        {
            AssociatedObject.ItemContainerGenerator.StatusChanged -= OnItemContainerGeneratorStatusChanged;
        }

        private void OnItemContainerGeneratorStatusChanged(object sender, System.EventArgs eventArgs)
        {
            // Any other status means the containers may not exist yet, so ContainerFromIndex could
            // not find the item.
            if (AssociatedObject.ItemContainerGenerator.Status != GeneratorStatus.ContainersGenerated)
            {
                return;
            }
            // FirstItem picks index 0 and any other Mode picks the last item, so with 5 items the
            // index is 4.
            int index = Mode == ItemFocusMode.FirstItem ? 0 : AssociatedObject.Items.Count - 1;

            var itemContainerGeneratorItem = (FrameworkElement)AssociatedObject.ItemContainerGenerator.ContainerFromIndex(index);
            if (FocusOnType != null)
            {
                // Matches the exact runtime type with GetType(), so subclasses of FocusOnType are
                // not chosen; the first match in GetFullTree's order wins, and no match leaves
                // nothing focused.
                itemContainerGeneratorItem = VisualHelper.GetFullTree(itemContainerGeneratorItem).Where(e => e.GetType() == FocusOnType).
                                                          OfType<FrameworkElement>().FirstOrDefault();
            }
            if (itemContainerGeneratorItem != null)
            {
                itemContainerGeneratorItem.Focus();
            }
        }
    }
}
