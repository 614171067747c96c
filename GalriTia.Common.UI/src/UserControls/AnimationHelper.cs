using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace GalriTia.Common.UI.UserControls
{
    public static class AnimationHelper
    {
        public static void StartAnimation(UIElement animatableElement, DependencyProperty dependencyProperty,
                                          double toValue, double animationDurationSeconds)
        {
            StartAnimation(animatableElement, dependencyProperty, toValue, animationDurationSeconds, null);
        }

        /// <summary>
        /// Reapeated code for animationg -> simple to use.
        /// Not suited for usage in XAML (it's code by concept)
        /// </summary>
        /// <param name="animatableElement">Where you want the animation to occour</param>
        /// <param name="dependencyProperty">Dependency property of element that should be animated</param>
        /// <param name="toValue">Doble value which the animation should move the object to</param>
        /// <param name="animationDurationSeconds">Duration in seconds (doble value)</param>
        /// <param name="completedEvent">Event that will be triggered when animation completes</param>
        public static void StartAnimation(UIElement animatableElement, DependencyProperty dependencyProperty, double toValue, double animationDurationSeconds, EventHandler completedEvent)
        {
            // The property must hold a double, or this cast throws.
            double originalValue = (double)animatableElement.GetValue(dependencyProperty);

            DoubleAnimation doubleAnimation = new DoubleAnimation();
            doubleAnimation.From = originalValue;
            doubleAnimation.To = toValue;
            doubleAnimation.Duration = TimeSpan.FromSeconds(animationDurationSeconds);
            // Writing the current animated value as the local value and then removing the
            // animation leaves the property at its final value instead of reverting.
            doubleAnimation.Completed += (sender, e) =>
            {
                animatableElement.SetValue(dependencyProperty, animatableElement.GetValue(dependencyProperty));
                CancelAnimation(animatableElement, dependencyProperty);
                if (completedEvent != null)
                    completedEvent(sender, e);
            };
            // The handler must be attached before freezing, because a frozen animation can no
            // longer be modified.
            doubleAnimation.Freeze();
            animatableElement.BeginAnimation(dependencyProperty, doubleAnimation);
        }

        /// <summary>
        /// Passing null removes any animation on the property, so it shows its base value again.
        /// </summary>
        public static void CancelAnimation(UIElement animatableElement, DependencyProperty dependencyProperty)
        {
            animatableElement.BeginAnimation(dependencyProperty, null);
        }
    }
}
