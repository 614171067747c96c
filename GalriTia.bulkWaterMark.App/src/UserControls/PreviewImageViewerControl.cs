using System.Windows.Controls;
using System.Windows.Media;

namespace GalriTia.bulkWaterMark.App.UserControls
{
    /// <summary>
    /// Shows a preview image at its own size, scrollable when it is larger than the control.
    /// </summary>
    public class PreviewImageViewerControl : UserControl
    {
        private readonly Image _image = new Image { Stretch = Stretch.None };

        public PreviewImageViewerControl()
        {
            Content = new ScrollViewer
                {
                    HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
                    VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                    Content = _image
                };
        }

        public ImageSource Source
        {
            get { return _image.Source; }
            set { _image.Source = value; }
        }
    }
}
