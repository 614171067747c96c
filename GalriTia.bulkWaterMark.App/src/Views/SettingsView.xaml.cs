using System.Windows;
using GalriTia.bulkWaterMark.App.ViewModels;

namespace GalriTia.bulkWaterMark.App.Views
{
    /// <summary>
    /// The wizard page of the SettingsViewModel.
    /// </summary>
    public partial class SettingsView : WizardView
    {
        public SettingsView()
        {
            InitializeComponent();
        }

        private void OnPlugInTreeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The tree's selection is read-only, so it is handed to the view model here.
            ((SettingsViewModel)DataContext).SelectedPlugInTreeViewItem = e.NewValue;
        }
    }
}
