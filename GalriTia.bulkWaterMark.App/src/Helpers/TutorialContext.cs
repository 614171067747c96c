/*
 * A shared context that tutorial step predicates receive to inspect the application's state. It
 * finds the current window through HelpWindowHelper, reads the wizard state from WizardController,
 * and checks licensed features through LicenseHelper.
 */
using System.Windows;
using GalriTia.bulkWaterMark.App.ViewModels;
using GalriTia.bulkWaterMark.App.Windows;
using GalriTia.bulkWaterMark.Core.Composition;
using GalriTia.Common.Base;
using GalriTia.GrfX.Helpers;

namespace GalriTia.bulkWaterMark.App.Helpers
{
    public class TutorialContext : Singleton<TutorialContext>
    {
        public WatermarkProfile Profile
        {
            // Returns the editor's profile when an EditorWindow is current, the wizard's profile
            // when the MainWindow is current, and null for any other window or none.
            get
            {
                Window window = CurrentWindow;

                if (window is EditorWindow)
                {
                    // The cast assumes the editor window's DataContext is an EditorViewModel.
                    var viewModel = (EditorViewModel)((EditorWindow)window).DataContext;
                    return viewModel.Profile;
                }

                if (window is MainWindow)
                {
                    return Singleton<WizardController>.Instance.Profile;
                }

                return null;
            }
        }

        public Window CurrentWindow
        {
            get { return Singleton<HelpWindowHelper>.Instance.CurrentParentWindow; }
        }

        public IWizardViewModel CurrentWizardViewModel
        {
            get { return Singleton<WizardController>.Instance.CurrentViewModel; }
        }

        public bool IsInWizardViewModelOfType<T>()
        {
            // Both conditions must hold: the main window is current and the wizard's current view
            // model is a T.
            return CurrentWindow is MainWindow && CurrentWizardViewModel is T;
        }

        public bool IsFeatureEnabled(GrfXLicenseFeatures feature)
        {
            return Singleton<LicenseHelper>.Instance.LicenseInfo.IsFeatureEnabled(feature);
        }
    }
}
