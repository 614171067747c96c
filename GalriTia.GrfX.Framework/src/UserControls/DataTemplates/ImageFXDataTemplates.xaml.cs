/*
 * Code-behind for a XAML resource dictionary of data templates; it only loads the markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using GalriTia.Common.UI;
using GalriTia.Common.Extensions;
using MessageBox = System.Windows.MessageBox;
using Point = System.Windows.Point;
using GalriTia.GrfX.Framework.Composition;
using GalriTia.Common.PlugIn;
using GalriTia.Common.UI.FileDialog;
using GalriTia.GrfX.Framework.FileDialogs;
using GalriTia.GrfX.Framework.IO.OutputWriters;
using GalriTia.GrfX.Interfaces;

namespace GalriTia.GrfX.Framework.UserControls.DataTemplates
{
    /// <summary>
    /// Interaction logic for ImageFXDataTemplates.xaml
    /// </summary>
    public partial class ImageFXDataTemplates : ResourceDictionary
    {
        public ImageFXDataTemplates()
        {
            // Loads the dictionary's XAML resources; without it the dictionary stays empty.
            InitializeComponent();
        }
    }
}
