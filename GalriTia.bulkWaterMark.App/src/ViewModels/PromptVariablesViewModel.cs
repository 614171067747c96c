/*
 * Wizard page where the user fills in a profile's prompt variables before processing starts.
 * OnActivated loads clones of the profile's values, so edits on this page leave the profile
 * untouched until DoIt. Going back does not write them, and the next activation reloads them from
 * the profile. DoItCommand copies the edited values back by name and asks the controller to run.
 * OpenFileCommand fills file-dialog variables from an open-file dialog.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using GalriTia.Common.Base;
using GalriTia.Common.UI.Base;
using GalriTia.Common.UI.FileDialog;
using GalriTia.GrfX.Framework.Composition;

namespace GalriTia.bulkWaterMark.App.ViewModels
{
    [WizardViewModelProperties(ResizeMode = System.Windows.ResizeMode.NoResize, HelpPage = "HELP_PROMPTVARIABLES_PAGE")]
    public class PromptVariablesViewModel : WizardViewModel
    {
        private readonly ObservableCollection<PromptVariableValue> _promptVariableValues = new ObservableCollection<PromptVariableValue>();

        public PromptVariablesViewModel()
        {
            PreviousViewCommand = new RelayCommand(() => Controller.ShowPreviousViewModel());
            DoItCommand = new RelayCommand(OnExecuteDoItCommand);
            OpenFileCommand = new RelayCommand<PromptVariableValue>(OnExecuteOpenFileCommand);
        }

        public ICommand PreviousViewCommand { get; private set; }

        public ICommand DoItCommand { get; private set; }

        public ICommand OpenFileCommand { get; private set; }

        public IEnumerable<PromptVariableValue> PromptVariableValues
        {
            get { return _promptVariableValues; }
        }

        public override void OnActivated(IWizardViewModel previousViewModel)
        {
            // Clearing first prevents duplicate entries when the page is activated again after
            // going back.
            _promptVariableValues.Clear();
            foreach (var value in Profile.PromptVariableValues)
            {
                _promptVariableValues.Add((PromptVariableValue)value.Clone());
            }
        }

        private void OnExecuteDoItCommand()
        {
            foreach (var value in _promptVariableValues)
            {
                // Values are matched by Name; Single throws if the profile has no variable with
                // that name, or more than one.
                Profile.PromptVariableValues.Single(v => v.Name == value.Name).Value = value.Value;
            }
            Controller.DoIt(false);
        }

        private void OnExecuteOpenFileCommand(PromptVariableValue promptVariableValue)
        {
            // Only FileDialog variables open a dialog; for other types the command does nothing.
            if (promptVariableValue.Type != PromptVariableType.FileDialog)
            {
                return;
            }
            string fileName;
            // The kind of dialog comes from the variable's metadata, and the controller window is
            // passed in; Value changes only when ShowDialog returns true.
            if (Singleton<FileDialogHelper>.Instance.ShowDialog(promptVariableValue.Metadata.FileDialogType, FileDialogMode.Open, out fileName, Controller.Window))
            {
                promptVariableValue.Value = fileName;
            }
        }
    }
}
