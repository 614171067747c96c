namespace GalriTia.bulkWaterMark.App.Views
{
    /// <summary>
    /// The wizard page of the NagViewModel.
    /// </summary>
    public partial class NagView : WizardView
    {
        public NagView()
        {
            InitializeComponent();
        }
    }
}
