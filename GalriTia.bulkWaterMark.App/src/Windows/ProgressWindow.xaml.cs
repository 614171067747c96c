using System.Windows;
using GalriTia.bulkWaterMark.App.ViewModels;
using GalriTia.Common.Base;

namespace GalriTia.bulkWaterMark.App.Windows
{
    /// <summary>
    /// Shows the progress of a watermarking run while the wizard is hidden.
    /// </summary>
    public partial class ProgressWindow : Window
    {
        public ProgressWindow(ProgressViewModel progress)
        {
            InitializeComponent();
            Title = Singleton<AppHelper>.Instance.Title;
            DataContext = progress;
        }
    }
}
