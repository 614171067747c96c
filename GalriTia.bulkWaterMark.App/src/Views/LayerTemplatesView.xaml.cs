using System.Windows.Controls;

namespace GalriTia.bulkWaterMark.App.Views
{
    public partial class LayerTemplatesView : UserControl
    {
        public LayerTemplatesView()
        {
            InitializeComponent();
        }
    }
}
