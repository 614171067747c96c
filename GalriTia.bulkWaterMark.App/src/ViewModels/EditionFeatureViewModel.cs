/*
 * View model for one feature in an edition listing, loading its icon from the application's
 * embedded image resources.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace GalriTia.bulkWaterMark.App.ViewModels
{
    public class EditionFeatureViewModel
    {
        private string _iconSource;

        public string Description { get; set; }
        public string IconSource
        {
            get { return _iconSource; }
            set
            {
                // Setting the same name again returns early and skips reloading the image.
                if (_iconSource == value)
                {
                    return;
                }

                _iconSource = value;
                var iconImage = new BitmapImage();
                iconImage.BeginInit();
                // With the name "star.png" this resolves to Resources/Images/star.png inside this
                // view model's own assembly.
                iconImage.UriSource = new Uri(string.Format("pack://application:,,,/{0};component/Resources/Images/{1}", GetType().Assembly.GetName().Name, _iconSource));
                iconImage.EndInit();
                Icon = iconImage;
            }
        }
        public ImageSource Icon { get; private set; }
    }
}
