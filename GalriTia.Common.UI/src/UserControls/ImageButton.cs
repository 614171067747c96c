using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GalriTia.Common.UI.UserControls
{
    /// <summary>
    /// A button that shows an image before its content. The template is in UserControlStyles.xaml.
    /// </summary>
    public class ImageButton : Button
    {
        public static readonly DependencyProperty ImageSourceProperty =
            DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(ImageButton), new FrameworkPropertyMetadata(null));

        public ImageButton()
        {
            Style = UserControlStyles.Get(typeof(ImageButton));
        }

        public ImageSource ImageSource
        {
            get { return (ImageSource)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }
    }
}
