/*
 * Highlights every visible element in a window whose Spotlight.Id matches a given id, ignoring
 * case, by setting Spotlight.Show on it; Spotlight then draws the adorners. The list of
 * highlighted elements is the shared state. Enabling the current id again does nothing, enabling
 * another id first clears the current highlight, and DisableSpotlight clears it.
 */
using GalriTia.Common.Base;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace GalriTia.Common.UI.Help
{
    public class HelpHelper : Singleton<HelpHelper>
    {
        private readonly List<DependencyObject> _spotlightElements = new List<DependencyObject>();

        public void EnableSpotlight(Window window, string spotlightId)
        {
            // Does nothing when no WPF Application exists.
            if (Application.Current == null)
            {
                return;
            }

            if (this._spotlightElements.Any())
            {
                // A repeated call for the id already shown keeps the current adorners.
                if (this._spotlightElements.Any(s => Spotlight.GetId(s).ToLowerInvariant() == spotlightId.ToLowerInvariant()))
                {
                    return;
                }

                this.DisableSpotlight();
            }

            this._spotlightElements.Clear();
            // The search runs only here, so matching elements added to the window later are not
            // highlighted.
            this._spotlightElements.AddRange(this.FindElementToSpotlight(window, spotlightId));

            if (!this._spotlightElements.Any())
            {
                return;
            }

            foreach (DependencyObject child in this._spotlightElements)
            {
                Spotlight.SetShow(child, true);
            }
        }

        public void DisableSpotlight()
        {
            if (!this._spotlightElements.Any())
            {
                return;
            }
            foreach (DependencyObject child in this._spotlightElements)
            {
                Spotlight.SetShow(child, false);
            }

            this._spotlightElements.Clear();
        }

        /// <summary>
        /// Depth-first walk of the visual tree that yields a match before its descendants. A hidden
        /// element is not yielded, but its children are still searched; in WPF, IsVisible is also
        /// false for them when an ancestor is hidden.
        /// </summary>
        private IEnumerable<DependencyObject> FindElementToSpotlight(DependencyObject parent, string spotlightId)
        {
            for (int i = 0; i < System.Windows.Media.VisualTreeHelper.GetChildrenCount(parent); ++i)
            {
                DependencyObject child = System.Windows.Media.VisualTreeHelper.GetChild(parent, i);

                FrameworkElement frameworkElementChild = child as FrameworkElement;
                if (frameworkElementChild != null && frameworkElementChild.IsVisible)
                {
                    string value = Spotlight.GetId(child);

                    if (value != null && value.ToLowerInvariant() == spotlightId.ToLowerInvariant())
                    {
                        yield return child;
                    }
                }

                foreach (DependencyObject childOfChild in this.FindElementToSpotlight(child, spotlightId))
                {
                    yield return childOfChild;
                }
            }
        }
    }
}
