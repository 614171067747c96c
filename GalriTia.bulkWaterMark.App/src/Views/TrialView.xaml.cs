namespace GalriTia.bulkWaterMark.App.Views
{
    /// <summary>
    /// The wizard page of the TrialViewModel.
    /// </summary>
    public partial class TrialView : WizardView
    {
        public TrialView()
        {
            InitializeComponent();
        }
    }
}
