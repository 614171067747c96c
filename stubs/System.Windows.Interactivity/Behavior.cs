// Stand-in for System.Windows.Interactivity.Behavior<T> (Blend SDK, System.Windows.Interactivity.dll):
// attaches to one element and calls OnAttached/OnDetaching, the members GalriTia.Common.UI uses.
// A Freezable, so a behaviour placed in XAML through Interaction.Behaviors takes its bindings' DataContext
// from the element.
using System;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// A behaviour attached to one DependencyObject.
    /// </summary>
    public abstract class Behavior : Freezable
    {
        public abstract void Attach(DependencyObject dependencyObject);

        public abstract void Detach();

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    /// <summary>
    /// A behaviour attached to one DependencyObject of type T.
    /// </summary>
    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        public override void Attach(DependencyObject dependencyObject)
        {
            if (AssociatedObject != null)
                throw new InvalidOperationException("The behavior is already attached.");
            AssociatedObject = (T)dependencyObject;
            OnAttached();
        }

        public override void Detach()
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
