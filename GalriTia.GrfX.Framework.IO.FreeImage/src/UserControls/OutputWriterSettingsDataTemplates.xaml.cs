/*
 * WPF resource dictionary code-behind; its constructor loads the resources declared in the
 * matching XAML.
 */
using System.Windows;

namespace GalriTia.GrfX.Framework.IO.FreeImage.UserControls
{
    public partial class OutputWriterSettingsDataTemplates : ResourceDictionary
    {
        public OutputWriterSettingsDataTemplates()
        {
            InitializeComponent();
        }
    }
}
