// Stand-in for System.Windows.Interactivity.Behavior<T> (Blend SDK, System.Windows.Interactivity.dll):
// attaches to one element and calls OnAttached/OnDetaching, the members GalriTia.Common.UI uses.
using System;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// A behaviour attached to one DependencyObject of type T.
    /// </summary>
    public abstract class Behavior<T> : DependencyObject where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        public void Attach(DependencyObject dependencyObject)
        {
            if (AssociatedObject != null)
                throw new InvalidOperationException("The behavior is already attached.");
            AssociatedObject = (T)dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            if (AssociatedObject == null)
                return;
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }
}
