using System.ComponentModel;
using System.Windows;
using GalriTia.bulkWaterMark.App.ViewModels;
using GalriTia.Common.Base;

namespace GalriTia.bulkWaterMark.App.Windows
{
    /// <summary>
    /// The wizard window: shows the controller's current page at the page's size, and hides while
    /// the controller is not visible. The program ends when it closes.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            Application.Current.MainWindow = this;
            Title = Singleton<AppHelper>.Instance.Title;

            WizardController controller = Singleton<WizardController>.Instance;
            DataContext = controller;
            controller.PropertyChanged += OnControllerPropertyChanged;
            if (controller.CurrentViewModel == null)
                controller.ShowFirstViewModel();
            else
                ApplyPageSize();
        }

        private WizardController Controller
        {
            get { return (WizardController)DataContext; }
        }

        private void OnControllerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "CurrentViewModel")
            {
                ApplyPageSize();
            }
            else if (e.PropertyName == "IsVisible")
            {
                if (Controller.IsVisible)
                    Show();
                else
                    Hide();
            }
        }

        /// <summary>
        /// A page with a size gets it; a page without one sizes the window to its content.
        /// </summary>
        private void ApplyPageSize()
        {
            var page = Controller.CurrentViewModel as WizardViewModel;
            if (page == null || page.Width <= 0 || page.Height <= 0)
            {
                SizeToContent = SizeToContent.WidthAndHeight;
                return;
            }
            SizeToContent = SizeToContent.Manual;
            Width = page.Width;
            Height = page.Height;
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);
            // A page the user may resize keeps the size it was given.
            var page = Controller.CurrentViewModel as WizardViewModel;
            if (page != null && page.ResizeMode != ResizeMode.NoResize && SizeToContent == SizeToContent.Manual)
            {
                page.Width = ActualWidth;
                page.Height = ActualHeight;
            }
        }

        protected override void OnClosed(System.EventArgs e)
        {
            base.OnClosed(e);
            Controller.PropertyChanged -= OnControllerPropertyChanged;
            Application.Current.Shutdown();
        }
    }
}
