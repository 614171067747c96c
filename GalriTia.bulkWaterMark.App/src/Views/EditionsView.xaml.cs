/*
 * Code-behind for a ListBox-derived view that only loads its XAML markup.
 */
using System.Windows.Controls;

namespace GalriTia.bulkWaterMark.App.Views
{
    public partial class EditionsView : ListBox
    {
        public EditionsView()
        {
            InitializeComponent();
        }
    }
}
