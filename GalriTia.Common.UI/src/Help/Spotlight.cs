/*
 * Attached properties that mark an element with a spotlight id, a shape mode and a show flag.
 * Changing Show adds or removes a SpotlightAdorner on the window's adorner layer, and an element
 * not yet loaded is handled on its Loaded event. Elements sharing an id share one adorner: the
 * first creates it, later ones join its OtherAdornedElements. The static dictionary maps each id
 * to its adorner for all windows.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace GalriTia.Common.UI.Help
{
    public class Spotlight
    {
        public static readonly DependencyProperty IdProperty = DependencyProperty.RegisterAttached("Id", typeof(string), typeof(Spotlight), new PropertyMetadata(null));
        public static readonly DependencyProperty ShowProperty = DependencyProperty.RegisterAttached("Show", typeof(bool), typeof(Spotlight), new PropertyMetadata(false, OnShowSpotlightChanged));
        public static readonly DependencyProperty ModeProperty = DependencyProperty.RegisterAttached("Mode", typeof(SpotlightMode), typeof(Spotlight), new PropertyMetadata(SpotlightMode.Ellipse));

        /// <summary>
        /// Keyed by Id alone; an entry is reused only while its adorner still sits in the current
        /// element's window layer.
        /// </summary>
        private static readonly Dictionary<string, SpotlightAdorner> SpotlightAdorners = new Dictionary<string, SpotlightAdorner>();

        public static string GetId(DependencyObject obj)
        {
            return (string)obj.GetValue(IdProperty);
        }

        public static void SetId(DependencyObject obj, string value)
        {
            obj.SetValue(IdProperty, value);
        }

        public static bool GetShow(DependencyObject obj)
        {
            return (bool)obj.GetValue(ShowProperty);
        }

        public static void SetShow(DependencyObject obj, bool value)
        {
            obj.SetValue(ShowProperty, value);
        }

        public static SpotlightMode GetMode(DependencyObject obj)
        {
            return (SpotlightMode)obj.GetValue(ModeProperty);
        }

        public static void SetMode(DependencyObject obj, SpotlightMode value)
        {
            obj.SetValue(ModeProperty, value);
        }

        /// <summary>
        /// Ignores targets that aren't FrameworkElements. For an unloaded element the toggle waits
        /// for Loaded and reads Show again then, so only the value at load time applies.
        /// </summary>
        private static void OnShowSpotlightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement frameworkElement = d as FrameworkElement;
            if (frameworkElement != null)
            {
                if (frameworkElement.IsLoaded)
                {
                    ToggleSpotlight(frameworkElement);
                }
                else
                {
                    frameworkElement.Loaded += OnFrameworkElementLoaded;
                }
            }
        }

        private static void OnFrameworkElementLoaded(object sender, System.EventArgs e)
        {
            FrameworkElement frameworkElement = (FrameworkElement)sender;
            ToggleSpotlight(frameworkElement);
        }

        private static void ToggleSpotlight(FrameworkElement frameworkElement)
        {
            bool show = GetShow(frameworkElement);
            string id = GetId(frameworkElement);
            Window window = Window.GetWindow(frameworkElement);
            // The layer is looked up from the window's content rather than from the element, so
            // all spotlight adorners of a window share one layer.
            AdornerLayer adornerLayer = AdornerLayer.GetAdornerLayer((Visual)window.Content);
            if (!show)
            {
                // Removes only the SpotlightAdorners that adorn this element, then drops the id's
                // dictionary entry.
                Adorner[] adorners = adornerLayer.GetAdorners(frameworkElement);
                if (adorners == null)
                {
                    return;
                }
                foreach (SpotlightAdorner spotlightAdorner in adorners.OfType<SpotlightAdorner>())
                {
                    adornerLayer.Remove(spotlightAdorner);
                }

                SpotlightAdorners.Remove(id);
            }
            else
            {
                SpotlightAdorner spotlightAdorner;
                // Creates a new adorner when the id is unknown or its adorner sits in another
                // layer, such as that of a different window; otherwise this element joins the
                // existing adorner.
                if (!SpotlightAdorners.TryGetValue(id, out spotlightAdorner) || VisualTreeHelper.GetParent(spotlightAdorner) != adornerLayer)
                {
                    spotlightAdorner = new SpotlightAdorner(frameworkElement) { Mode = GetMode(frameworkElement) };
                    adornerLayer.Add(spotlightAdorner);
                    SpotlightAdorners[id] = spotlightAdorner;
                }
                else
                {
                    spotlightAdorner.OtherAdornedElements.Add(frameworkElement);
                }
            }

            // Unsubscribes after any toggle so later Loaded events don't toggle again; removing a
            // handler that isn't attached has no effect.
            frameworkElement.Loaded -= OnFrameworkElementLoaded;
        }
    }
}
