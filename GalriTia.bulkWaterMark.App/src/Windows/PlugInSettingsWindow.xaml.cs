/*
 * Modal settings dialog whose resources come from the plug-in type passed to its constructor at
 * run time.
 */
using System.Windows;
using GalriTia.Common.Base;
using GalriTia.Common.PlugIn;
using GalriTia.Common.UI.Base;

namespace GalriTia.bulkWaterMark.App.Windows
{
    public partial class PlugInSettingsWindow : WindowBase
    {
        public PlugInSettingsWindow(System.Type plugInType)
        {
            InitializeComponent();
            // This is the same lookup as in the output writer dialog, but keyed by a runtime Type
            // instead of a generic argument.
            Resources.MergedDictionaries.Add(Singleton<PlugInHelper>.Instance.GetResourceDictionaryOfPlugInType(plugInType));
        }

        private void OnOkButtonClick(object sender, RoutedEventArgs e)
        {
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
