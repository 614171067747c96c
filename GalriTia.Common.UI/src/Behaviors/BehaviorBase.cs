using System.Windows;
using System.Windows.Interactivity;

namespace GalriTia.Common.UI.Behaviors
{
    /// <summary>
    /// A behaviour that works while its element is loaded: OnLoaded and OnUnloaded follow the
    /// element's Loaded and Unloaded events.
    /// </summary>
    public abstract class BehaviorBase<T> : Behavior<T> where T : FrameworkElement
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += OnAssociatedObjectLoaded;
            AssociatedObject.Unloaded += OnAssociatedObjectUnloaded;
            if (AssociatedObject.IsLoaded)
                OnLoaded();
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Loaded -= OnAssociatedObjectLoaded;
            AssociatedObject.Unloaded -= OnAssociatedObjectUnloaded;
            base.OnDetaching();
        }

        protected virtual void OnLoaded()
        {
        }

        protected virtual void OnUnloaded()
        {
        }

        private void OnAssociatedObjectLoaded(object sender, RoutedEventArgs e)
        {
            OnLoaded();
        }

        private void OnAssociatedObjectUnloaded(object sender, RoutedEventArgs e)
        {
            OnUnloaded();
        }
    }
}
