using System.ComponentModel;
using System.Windows;

namespace GalriTia.Common.UI.Base
{
    /// <summary>
    /// View model of a window: the window is the element it is loaded with, its Closing event
    /// reaches OnClosing, and DialogResult and Close forward to it.
    /// </summary>
    public abstract class WindowViewModelBase : ViewModelBase
    {
        #region Properties

        public Window Window { get; private set; }

        public bool? DialogResult
        {
            get { return Window.DialogResult; }
            set { Window.DialogResult = value; }
        }

        #endregion

        #region Methods

        public void Close()
        {
            Window.Close();
        }

        protected override void OnLoad(FrameworkElement element)
        {
            base.OnLoad(element);
            Window = element as Window ?? Window.GetWindow(element);
            Window.Closing -= OnWindowClosing;
            Window.Closing += OnWindowClosing;
        }

        protected override void OnUnload(FrameworkElement element)
        {
            Window.Closing -= OnWindowClosing;
            base.OnUnload(element);
        }

        protected virtual void OnClosing(CancelEventArgs eventArgs)
        {
        }

        private void OnWindowClosing(object sender, CancelEventArgs e)
        {
            OnClosing(e);
        }

        #endregion
    }
}
