/*
 * Modal settings dialog for output writer plug-ins, which draws its resources from the plug-in
 * helper.
 */
using System.Windows;
using GalriTia.Common.Base;
using GalriTia.Common.PlugIn;
using GalriTia.Common.UI.Base;
using GalriTia.GrfX.Framework.PlugIns.Interfaces;

namespace GalriTia.bulkWaterMark.App.Windows
{
    public partial class OutputWriterSettingsWindow : WindowBase
    {
        public OutputWriterSettingsWindow()
        {
            InitializeComponent();
            // This runs after InitializeComponent, so the resource dictionary for the output
            // writer plug-in type is added alongside the window's own XAML resources.
            Resources.MergedDictionaries.Add(Singleton<PlugInHelper>.Instance.GetResourceDictionaryOfPlugInType<IOutputWriterPlugIn>());
        }

        private void OnOkButtonClick(object sender, RoutedEventArgs e)
        {
            // ShowDialog hands this value back to the caller.
            DialogResult = true;
            Close();
        }

        private void OnCancelButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
