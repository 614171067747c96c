/*
 * Gives the attached element keyboard focus whenever the base class calls OnLoaded.
 */
using System.Windows;

namespace GalriTia.Common.UI.Behaviors
{
    public class FocusBehavior : BehaviorBase<FrameworkElement>
    {
        protected override void OnLoaded()
        {
            AssociatedObject.Focus();
        }
    }
}
