namespace GalriTia.bulkWaterMark.App.Views
{
    /// <summary>
    /// The wizard page of the WelcomeViewModel.
    /// </summary>
    public partial class WelcomeView : WizardView
    {
        public WelcomeView()
        {
            InitializeComponent();
        }
    }
}
