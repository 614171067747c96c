/*
 * Base for wizard pages that share one WizardController singleton and its profile. The constructor
 * takes size, resize mode and help page from WizardViewModelPropertiesAttribute. When a page loads
 * it records the wizard window and registers its help page, which the help command then shows. The
 * lifecycle hooks are empty by default for subclasses to override.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GalriTia.bulkWaterMark.App.Helpers;
using GalriTia.bulkWaterMark.Core.Composition;
using GalriTia.Common.Base;
using GalriTia.Common.UI.Base;

namespace GalriTia.bulkWaterMark.App.ViewModels
{
    public abstract class WizardViewModel : ViewModelBase, IWizardViewModel
    {
        private double _width;
        private double _height;

        protected WizardViewModel()
        {
            // The search includes inherited attributes; if more than one is found, Single() throws
            // InvalidOperationException.
            var attrs = GetType().GetCustomAttributes(typeof (WizardViewModelPropertiesAttribute), true).OfType<WizardViewModelPropertiesAttribute>().ToList();
            if (attrs.Any())
            {
                WizardViewModelPropertiesAttribute attr = attrs.Single();
                ResizeMode = attr.ResizeMode;
                Width = attr.Width;
                Height = attr.Height;
                HelpPage = attr.HelpPage;
            }
            else
            {
                // Without the attribute, Width and Height stay 0 and HelpPage stays null, so the
                // help command is disabled.
                ResizeMode = ResizeMode.CanResize;
            }
            ShowHelpCommand = new RelayCommand(ExecuteShowHelpCommand, CanExecuteShowHelpCommand);
        }

        public bool IsActive
        {
            // Reference comparison, true only while the controller shows this instance.
            get { return Controller.CurrentViewModel == this; }
        }

        public WizardController Controller
        {
            get { return Singleton<WizardController>.Instance; }
        }

        public WatermarkProfile Profile
        {
            get { return Controller.Profile; }
        }

        public ResizeMode ResizeMode { get; private set; }
        public double Width
        {
            get { return _width; }
            set
            {
                _width = value;
                OnNotifyPropertyChanged("Width");
            }
        }
        public double Height
        {
            get { return _height; }
            set
            {
                _height = value;
                OnNotifyPropertyChanged("Height");
            }
        }

        public string HelpPage { get; private set; }

        public ICommand ShowHelpCommand { get; private set; }

        #region IWizardViewModel
        public virtual void OnAdded()
        {
        }

        public virtual void OnActivated(IWizardViewModel previousViewModel)
        {
        }

        public virtual void OnDeactivated()
        {
        }

        public virtual void OnProfileChanged()
        {
            // The profile lives on the controller, so this notification makes bindings read it
            // again.
            OnNotifyPropertyChanged("Profile");
        }
        #endregion

        protected override void OnLoad(FrameworkElement element)
        {
            // The first page to load sets the controller's window; later pages keep that window.
            if (Controller.Window == null)
            {
                Controller.Window = Window.GetWindow(element);
            }
            // Runs on every load, so the help window follows whichever page was loaded last.
            Singleton<HelpWindowHelper>.Instance.Register(Controller.Window, HelpPage);
        }

        private bool CanExecuteShowHelpCommand()
        {
            return !string.IsNullOrEmpty(HelpPage);
        }

        private void ExecuteShowHelpCommand()
        {
            Singleton<HelpWindowHelper>.Instance.Show();
        }
    }
}
