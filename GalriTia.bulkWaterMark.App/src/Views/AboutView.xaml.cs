namespace GalriTia.bulkWaterMark.App.Views
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;

    using GalriTia.bulkWaterMark.App.ViewModels;

    using GalriTia.Common.UI.Shell;

    /// <summary>
    /// Interaction logic for the AboutView.xaml
    /// </summary>
    public partial class AboutView : UserControl
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AboutView" /> class.
        /// </summary>
        public AboutView()
        {
            this.InitializeComponent();

            // The view builds its own view model, so any DataContext given from outside is
            // replaced after the XAML is loaded.
            this.DataContext = new AboutViewModel();
        }

        private void OnHyperlinkClicked(object sender, RoutedEventArgs e)
        {
            // The cast throws unless the handler is wired only to Hyperlink elements, and a
            // hyperlink without a NavigateUri fails on ToString.
            Hyperlink hyperlink = (Hyperlink) sender;
            Launcher.Start(hyperlink.NavigateUri.ToString());
        }
        #endregion
    }
}
