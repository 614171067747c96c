/*
 * Shows a wizard page whose OK and Back commands stay disabled until thirty seconds have passed.
 * Each activation resets LeftSeconds to zero, which counts elapsed seconds, and starts a loop that
 * sleeps one second at a time and increments LeftSeconds on the UI thread. Each change
 * re-evaluates both commands. Deactivation increments _visit, and the loop and each queued
 * increment compare it with the visit number they captured, so a loop from an earlier visit stops
 * and cannot count into a later one. OK runs the job through Controller.DoIt(true).
 */
using GalriTia.Common.UI.Base;
using GalriTia.Common.Threading;
using System.Threading;

namespace GalriTia.bulkWaterMark.App.ViewModels
{
    [WizardViewModelProperties(ResizeMode = System.Windows.ResizeMode.NoResize)]
    public class NagViewModel : EditionsViewModel
    {
        private int _leftSeconds;
        /// <summary>
        /// Counts the deactivations; a timer loop stops once the visit it was started for is over.
        /// </summary>
        private int _visit;

        public NagViewModel()
            : base(false)
        {
            OkCommand = new RelayCommand(ExecuteOkCommand, CanExecuteCommands);
            BackCommand = new RelayCommand(() => Controller.ShowPreviousViewModel(), CanExecuteCommands);
        }

        #region Properties

        public IRelayCommand OkCommand { get; private set; }
        public IRelayCommand BackCommand { get; private set; }

        public int LeftSeconds
        {
            get { return _leftSeconds; }
            private set
            {
                _leftSeconds = value;
                OnNotifyPropertyChanged("LeftSeconds");
                // Re-evaluating on every tick is what enables both buttons once the count reaches
                // 30.
                OkCommand.RaiseCanExecuteChanged();
                BackCommand.RaiseCanExecuteChanged();
            }
        }

        #endregion

        public override void OnActivated(IWizardViewModel previousViewModel)
        {
            // Returning to the page restarts the full wait from zero.
            LeftSeconds = 0;
            StartNagTimer();
        }

        public override void OnDeactivated()
        {
            // Leaving by any path (Back, Enter licence key, the run) ends this visit's countdown.
            _visit++;
        }

        private void ExecuteOkCommand()
        {
            Controller.DoIt(true);
        }

        private bool CanExecuteCommands()
        {
            // After 30 ticks LeftSeconds is 30, and both commands become executable.
            return LeftSeconds >= 30;
        }

        private void StartNagTimer()
        {
            // The visit number is captured before the loop starts, so a later deactivation is seen
            // as a change.
            int visit = _visit;
            ThreadingHelper.Invoke(() =>
            {
                while (_leftSeconds < 30 && visit == _visit)
                {
                    Thread.Sleep(1000);
                    ThreadingHelper.InvokeInUi(() => {
                        // Checked again on the UI thread because the visit can end between the
                        // sleep and the queued update.
                        if (visit == _visit)
                            LeftSeconds = LeftSeconds + 1;
                    });
                }
            });
        }
    }
}
