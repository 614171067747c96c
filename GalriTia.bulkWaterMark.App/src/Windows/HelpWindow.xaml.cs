using System.ComponentModel;
using System.Windows;

namespace GalriTia.bulkWaterMark.App.Windows
{
    /// <summary>
    /// The help window; HelpWindowHelper keeps one for the whole run, so closing only hides it.
    /// </summary>
    public partial class HelpWindow : Window
    {
        public HelpWindow()
        {
            InitializeComponent();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            e.Cancel = true;
            Hide();
        }
    }
}
