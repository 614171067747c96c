/*
 * Dims the whole window with a translucent black layer that leaves holes around the adorned
 * element and any extra elements, fading in over one second when loaded and out when unloaded.
 * WindowsFormsHost content draws over WPF content, so each host outside the adorned element whose
 * parent is a Grid is hidden and replaced in that Grid by a bitmap snapshot. Snapshots live in a
 * static list shared by all adorners, and each entry records which adorners use it. The last
 * adorner to finish fading out removes the snapshot and shows the host again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using GalriTia.Common.UI.Base;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using WinForms = System.Windows.Forms;
using WinFormsIntegration = System.Windows.Forms.Integration;
using Bitmap = System.Drawing.Bitmap;
using Rectangle = System.Drawing.Rectangle;
using GalriTia.Common.Extensions;

namespace GalriTia.Common.UI.Help
{
    class SpotlightAdorner : Adorner
    {
        private readonly Window _window;
        private WinFormsIntegration.WindowsFormsHost[] _windowsFormsHosts;
        private readonly List<UIElement> _otherAdornedElements = new List<UIElement>();
        /// <summary>
        /// Static so that two adorners over the same host share one snapshot instead of stacking
        /// two.
        /// </summary>
        private static readonly List<WinFormsHostBitmap> _winFormsHostBitmaps = new List<WinFormsHostBitmap>();

        public SpotlightAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            _window = Window.GetWindow(AdornedElement);
            AddWinFormsHack();
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        public SpotlightMode Mode { get; set; }

        public List<UIElement> OtherAdornedElements
        {
            get { return _otherAdornedElements; }
        }

        /// <summary>
        /// An alpha of 50 out of 255 gives a light dimming, and all holes are cut out of this
        /// single geometry.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            var drawing = new GeometryDrawing
            {
                Brush = new SolidColorBrush(Color.FromArgb(50, 0, 0, 0)),
                Geometry = CreateCombinedGeometry()
            };
            drawingContext.DrawDrawing(drawing);
        }

        private void Animate(Boolean fadeIn)
        {
            var anim = new DoubleAnimation
            {
                From = fadeIn ? 0.0 : 1.0,
                To = fadeIn ? 1.0 : 0.0,
                Duration = new Duration(TimeSpan.FromSeconds(1.0)),
            };
            var storyboard = new Storyboard();
            storyboard.Children.Add(anim);
            Storyboard.SetTarget(storyboard, this);
            Storyboard.SetTargetProperty(anim, new PropertyPath(OpacityProperty));
            // Snapshots are removed only after the fade-out finishes, so the hosts stay hidden
            // while the overlay is still fading.
            if (!fadeIn)
            {
                storyboard.Completed += (s, e) => RemoveWinFormsHack();
            }
            storyboard.Begin(this);
        }

        private CombinedGeometry CreateCombinedGeometry()
        {
            // The adorner draws in the adorned element's coordinates, so the window's origin lies
            // at minus the element's offset: an element at (100, 40) gives a background rectangle
            // that starts at (-100, -40) and is sized to the window.
            GeneralTransform gt = AdornedElement.TransformToAncestor(_window);
            var pt = gt.Transform(new Point(0, 0));

            var rect = new System.Windows.Rect(new Point(-pt.X, -pt.Y), new Size(_window.ActualWidth, _window.ActualHeight));
            var background = new RectangleGeometry(rect);
            var cg = new CombinedGeometry
            {
                Geometry1 = background,
                Geometry2 = CreateSpotlight(AdornedElement, Mode),
                GeometryCombineMode = GeometryCombineMode.Exclude
            };
            // Each extra element wraps the previous result in another Exclude, cutting one more
            // hole per element, shaped by that element's own attached Spotlight mode.
            foreach (var element in OtherAdornedElements)
            {
                cg = new CombinedGeometry
                {
                    Geometry1 = cg,
                    Geometry2 = CreateSpotlight(element, Spotlight.GetMode(element)),
                    GeometryCombineMode = GeometryCombineMode.Exclude
                };
            }
            return cg;
        }

        private Geometry CreateSpotlight(UIElement adornedElement, SpotlightMode mode)
        {
            var rect = new System.Windows.Rect(adornedElement.RenderSize);
            GeneralTransform gt = adornedElement.TransformToVisual(AdornedElement);
            var pt = gt.Transform(new Point(0, 0));

            if (mode == SpotlightMode.Ellipse)
            {
                // The ellipse becomes a circle on the larger side, enlarged by half: a 40×20
                // element becomes a 40×40 square with radii of 30.
                if (rect.Width > rect.Height) rect.Height = rect.Width;
                if (rect.Height > rect.Width) rect.Width = rect.Height;
                return new EllipseGeometry(new Point(pt.X + rect.Width / 2, pt.Y + rect.Height / 2), rect.Width / 2 * 1.5, rect.Height / 2 * 1.5);
            }

            // The rectangle keeps the element's exact bounds; only RoundedRectangle gets corner
            // radii of 5.
            return new RectangleGeometry(new System.Windows.Rect(pt, rect.Size), (mode == SpotlightMode.RoundedRectangle) ? 5 : 0, (mode == SpotlightMode.RoundedRectangle) ? 5 : 0);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Animate(true);
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            Animate(false);
        }

        private void AddWinFormsHack()
        {
            _windowsFormsHosts = _window.FindVisualChildren<WinFormsIntegration.WindowsFormsHost>().ToArray();
            foreach (var formsHost in _windowsFormsHosts)
            {
                var winFormsHostBitmap = _winFormsHostBitmaps.SingleOrDefault(b => b.WindowsFormsHost.Equals(formsHost));
                // A host already snapshotted by another adorner only gains this adorner as a user.
                if (winFormsHostBitmap != null && !winFormsHostBitmap.ActiveAdorners.Contains(this))
                {
                    winFormsHostBitmap.ActiveAdorners.Add(this);
                }
                else if (!AdornedElement.IsVisualAncestor(formsHost))
                {
                    // Reached for hosts not inside the adorned element; hosts inside it stay live
                    // because they sit in the lit area, and a host whose parent is not a Grid is
                    // left as it is.
                    var formsHostParent = formsHost.Parent as Grid;

                    if (formsHostParent != null)
                    {
                        BitmapImage bitmapImage;
                        // DrawToBitmap renders the WinForms child at its own pixel size into a
                        // GDI+ bitmap, which is disposed once it has been converted to a WPF
                        // image.
                        using (var bmp = new Bitmap(formsHost.Child.Width, formsHost.Child.Height))
                        {
                            formsHost.Child.DrawToBitmap(bmp, new Rectangle(0, 0, formsHost.Child.Width, formsHost.Child.Height));
                            bitmapImage = bmp.ToBitmapImage();
                        }

                        var image = new Image { Source = bitmapImage };
                        winFormsHostBitmap = new WinFormsHostBitmap(formsHost, image);
                        winFormsHostBitmap.ActiveAdorners.Add(this);
                        _winFormsHostBitmaps.Add(winFormsHostBitmap);

                        formsHostParent.Children.Add(image);
                        // Hidden rather than Collapsed keeps the host's layout space, so the Grid
                        // doesn't reflow while the snapshot is shown.
                        formsHost.Visibility = Visibility.Hidden;
                    }
                }
            }
        }

        private void RemoveWinFormsHack()
        {
            // The ToArray copy lets entries be removed from the static list during the loop.
            foreach (var formsHostBitmap in _winFormsHostBitmaps.Where(b => b.ActiveAdorners.Contains(this)).ToArray())
            {
                formsHostBitmap.ActiveAdorners.Remove(this);
                // Once no adorner still uses the snapshot, it is taken out of its Grid, the host
                // is shown again and the entry is dropped.
                if (formsHostBitmap.ActiveAdorners.Count == 0)
                {
                    var formsHostParent = formsHostBitmap.Image.Parent as Grid;
                    if (formsHostParent != null)
                    {
                        formsHostParent.Children.Remove(formsHostBitmap.Image);
                    }

                    formsHostBitmap.WindowsFormsHost.Visibility = Visibility.Visible;
                    _winFormsHostBitmaps.Remove(formsHostBitmap);
                }
            }
        }
    }
}
