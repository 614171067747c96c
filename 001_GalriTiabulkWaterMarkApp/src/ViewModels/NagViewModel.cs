using GalriTia.Common.UI.Base;
using GalriTia.Common.Threading;
using System.Threading;

namespace GalriTia.bulkWaterMark.App.ViewModels
{
    [WizardViewModelProperties(ResizeMode = System.Windows.ResizeMode.NoResize)]
    public class NagViewModel : EditionsViewModel
    {
        /// <summary>
        /// Counts up from zero; both commands unlock at 30.
        /// </summary>
        private int _leftSeconds;
        /// <summary>
        /// Once set, the timer loop stops on its next pass; the next activation clears it.
        /// </summary>
        private bool _cancel;

        /// <summary>
        /// Both commands share one gate, so neither OK nor Back works until the countdown ends.
        /// </summary>
        public NagViewModel()
            : base(false)
        {
            OkCommand = new RelayCommand(ExecuteOkCommand, CanExecuteCommands);
            BackCommand = new RelayCommand(() => {
                _cancel = true;
                Controller.ShowPreviousViewModel();
            }, CanExecuteCommands);
        }

        #region Properties

        public IRelayCommand OkCommand { get; private set; }
        public IRelayCommand BackCommand { get; private set; }

        public int LeftSeconds
        {
            get { return _leftSeconds; }
            // Re-raises CanExecuteChanged every tick so the buttons enable exactly at 30.
            private set
            {
                _leftSeconds = value;
                OnNotifyPropertyChanged("LeftSeconds");
                OkCommand.RaiseCanExecuteChanged();
                BackCommand.RaiseCanExecuteChanged();
            }
        }

        #endregion

        public override void OnActivated(IWizardViewModel previousViewModel)
        {
            // Resets on every activation, so returning to this page restarts the full 30 seconds.
            LeftSeconds = 0;
            // Back stopped the former countdown for good; a new visit counts again.
            _cancel = false;
            StartNagTimer();
        }

        private void ExecuteOkCommand()
        {
            Controller.DoIt(true);
        }

        private bool CanExecuteCommands()
        {
            return LeftSeconds >= 30;
        }

        private void StartNagTimer()
        {
            ThreadingHelper.Invoke(() =>
            {
                // Reads the field from the worker thread while the UI thread increments it; one
                // extra tick can be queued before the loop sees 30.
                while (_leftSeconds < 30)
                {
                    if (_cancel)
                        return;
                    Thread.Sleep(1000);
                    ThreadingHelper.InvokeInUi(() => {
                        LeftSeconds = LeftSeconds + 1;
                    });
                }
            });
        }
    }
}
