namespace GalriTia.bulkWaterMark.App.Views
{
    /// <summary>
    /// The wizard page of the PromptVariablesViewModel.
    /// </summary>
    public partial class PromptVariablesView : WizardView
    {
        public PromptVariablesView()
        {
            InitializeComponent();
        }
    }
}
