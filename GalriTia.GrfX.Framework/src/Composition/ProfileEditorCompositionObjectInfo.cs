using System.ComponentModel;
using System.Windows.Media;
using GalriTia.GrfX.Framework.Composition.Interfaces;

namespace GalriTia.GrfX.Framework.Composition
{
    public class ProfileEditorCompositionObjectInfo : IProfileEditorCompositionObjectInfo
    {
        internal ProfileEditorCompositionObjectInfo(string displayName, string iconImageSourcePath)
        {
            DisplayName = displayName;
            // The icon path is resolved as a WPF pack URI inside this assembly's resources.
            var uri = string.Format("pack://application:,,,/{0};component/{1}", GetType().Assembly.GetName().Name,
                iconImageSourcePath);
            IconImageSource = (ImageSource)new ImageSourceConverter().ConvertFrom(new System.Uri(uri));
        }

        public ImageSource IconImageSource { get; private set; }
        public string DisplayName { get; private set; }
    }
}
