using System.Windows.Controls;

namespace GalriTia.bulkWaterMark.App.UserControls
{
    /// <summary>
    /// The transparency popup of the watermark settings.
    /// </summary>
    public partial class TransparencySlider : UserControl
    {
        public TransparencySlider()
        {
            InitializeComponent();
        }
    }
}
