/*
 * Welcome wizard page with two ways forward: go straight to the start page, or open the help
 * window first and then go to the start page.
 */
using System.Windows;
using GalriTia.bulkWaterMark.App.Helpers;
using GalriTia.Common.Base;
using GalriTia.Common.UI.Base;

namespace GalriTia.bulkWaterMark.App.ViewModels
{
    [WizardViewModelProperties(ResizeMode = System.Windows.ResizeMode.NoResize, HelpPage = "HELP_TUTORIAL_PAGE")]
    public class WelcomeViewModel : WizardViewModel
    {
        private bool alwaysShowOnStartup;

        public WelcomeViewModel()
        {
            ShowStartViewCommand = new RelayCommand(OnExecuteShowStartViewCommand);
            ShowTutorialCommand = new RelayCommand(OnExecuteShowTutorialCommand);
        }

        public System.Windows.Input.ICommand ShowStartViewCommand { get; private set; }

        public System.Windows.Input.ICommand ShowTutorialCommand { get; private set; }

        private void OnExecuteShowStartViewCommand()
        {
            Controller.ShowViewModel<StartViewModel>();
        }

        private void OnExecuteShowTutorialCommand()
        {
            // The help window is shown first and the wizard still moves on, so the tutorial opens
            // alongside the start page.
            Singleton<HelpWindowHelper>.Instance.Show();
            Controller.ShowViewModel<StartViewModel>();
        }
    }
}
