namespace GalriTia.bulkWaterMark.App.Views
{
    /// <summary>
    /// The wizard page of the StartViewModel.
    /// </summary>
    public partial class StartView : WizardView
    {
        public StartView()
        {
            InitializeComponent();
        }
    }
}
