namespace GalriTia.bulkWaterMark.App.Views
{
    /// <summary>
    /// The wizard page of the OutputSettingsViewModel.
    /// </summary>
    public partial class OutputSettingsView : WizardView
    {
        public OutputSettingsView()
        {
            InitializeComponent();
        }
    }
}
