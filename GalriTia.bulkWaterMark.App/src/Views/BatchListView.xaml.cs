namespace GalriTia.bulkWaterMark.App.Views
{
    /// <summary>
    /// The wizard page of the BatchListViewModel.
    /// </summary>
    public partial class BatchListView : WizardView
    {
        public BatchListView()
        {
            InitializeComponent();
        }
    }
}
