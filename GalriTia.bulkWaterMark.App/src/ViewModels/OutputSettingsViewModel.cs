using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GalriTia.bulkWaterMark.Core.Generators;
using GalriTia.Common.Base;
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.Common.UI.Base;
using GalriTia.Common.UI.FileDialog;
using GalriTia.bulkWaterMark.App.Windows;
using GalriTia.GrfX.Framework.IO.OutputWriters;
using GalriTia.GrfX.Framework.IO.OutputWriters.ImageOutputWriters;
using GalriTia.GrfX.Framework.PlugIns.Interfaces;

namespace GalriTia.bulkWaterMark.App.ViewModels
{
	[WizardViewModelProperties(ResizeMode = ResizeMode.NoResize, HelpPage = "HELP_OUTPUTSETTINGS_PAGE")]
	public class OutputSettingsViewModel : WizardViewModel
	{

		private readonly List<IOutputWriterPlugIn> _outputWriterPlugIns;

		public string OutputWriterWarning
		{
			get { return _outputWriterWarning; }
			private set
			{
				_outputWriterWarning = value;
				OnNotifyPropertyChanged("OutputWriterWarning");
			}
		}

		public IEnumerable<IOutputWriterPlugIn> OutputWriterPlugIns
		{
			get { return _outputWriterPlugIns; }
		}

		/// <summary>
		/// Command for opening the watermark wizard page
		/// </summary>
		public IRelayCommand OpenWatermarkDialogCommand { get; private set; }

		/// <summary>
		/// Command for showing the OutputFolder folder dialog
		/// </summary>
		public IRelayCommand ShowOutputFolderDialogCommand { get; private set; }

		/// <summary>
		/// Command for starting the rendering process
		/// </summary>
		public IRelayCommand DoItCommand { get; private set; }

		/// <summary>
		/// Command for editing the settings of the output writer
		/// </summary>
		public IRelayCommand ShowOutputWriterSettingsCommand { get; private set; }
		 
		private string _outputWriterWarning;

		public OutputSettingsViewModel()
		{
			//Initialize Commands
			OpenWatermarkDialogCommand = new RelayCommand(() => Controller.ShowPreviousViewModel());
			ShowOutputFolderDialogCommand = new RelayCommand(ExecuteShowOutputFolderDialogCommand, CanExecuteShowOutputFolderDialogCommand);
			// Rendering stays disabled while the output settings report errors; the state is
			// refreshed through RaiseCanExecuteChanged on each settings change.
			DoItCommand = new RelayCommand(() => Controller.DoIt(true), () => !Controller.Profile.OutputSettings.HasErrors);
			// Only writers with settings of their own have any to edit.
			ShowOutputWriterSettingsCommand = new RelayCommand(ExecuteShowOutputWriterSettingsCommand, () => Profile.OutputSettings.OutputWriterSettings != null);

			_outputWriterPlugIns = Singleton<PlugInHelper>.Instance.GetPlugInsOfType<IOutputWriterPlugIn>();
		}

		/// <summary>
		/// Called when the View is activated as the active one
		/// </summary>
		/// <param name="previousViewModel">The previous ViewModel</param>
		public override void OnActivated(IWizardViewModel previousViewModel)
		{
			// Unsubscribing first keeps a repeated activation from attaching the handler twice,
			// which would recompute the warning twice per change.
			Profile.OutputSettings.PropertyChanged -= OnOutputSettingsPropertyChanged;
			Profile.OutputSettings.PropertyChanged += OnOutputSettingsPropertyChanged;

			// The warning is recomputed on every activation because the batch images may have
			// changed while another page was shown.
			OnOutputWriterChanged();
		}

		public override void OnDeactivated()
		{
			Profile.OutputSettings.PropertyChanged -= OnOutputSettingsPropertyChanged;
		}

		/// <summary>
		/// Determines on whether the ShowOutputFolderDialogCommand can be executed.
		/// </summary>
		/// <returns>True if it can be executed; otherwise false.</returns>
		private bool CanExecuteShowOutputFolderDialogCommand()
		{
			// The folder picker is offered only in new-folder mode.
			return Controller.Profile.OutputSettings.FileMode == Core.Composition.OutputFileMode.NewFolder;
		}

		/// <summary>
		/// Executes the ShowOutputFolderDialogCommand.
		/// </summary>
		private void ExecuteShowOutputFolderDialogCommand()
		{
			string path;
			if (!Singleton<FileDialogHelper>.Instance.ShowFolderDialog(out path, Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkApp", "Wizard.Output.Folder"), "OutputPathDialog"))
				return;

			// A cancelled dialog returns earlier; an empty or missing folder leaves the current
			// output path unchanged.
			if (!string.IsNullOrEmpty(path) && System.IO.Directory.Exists(path))
				Controller.Profile.OutputSettings.OutputPath = path;
		}

		/// <summary>
		/// Edits a copy of the writer's settings, which replaces them on OK.
		/// </summary>
		private void ExecuteShowOutputWriterSettingsCommand()
		{
			var window = new OutputWriterSettingsWindow
			             {
			                 DataContext = Profile.OutputSettings.OutputWriterSettings.Clone(),
			                 Owner = Controller.Window,
			                 Title = Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkApp", "Settings")
			             };
			if (window.ShowDialog() == true)
				Profile.OutputSettings.OutputWriterSettings = (OutputWriterSettings)window.DataContext;
		}

		private void OnOutputSettingsPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Every settings change re-queries all four commands, since their CanExecute depends
			// on FileMode, HasErrors and the writer's settings, not only on the writer.
			OpenWatermarkDialogCommand.RaiseCanExecuteChanged();
			ShowOutputFolderDialogCommand.RaiseCanExecuteChanged();
			DoItCommand.RaiseCanExecuteChanged();
			ShowOutputWriterSettingsCommand.RaiseCanExecuteChanged();

			if (e.PropertyName != "OutputWriter")
				return;

			OnOutputWriterChanged();
		}

		private void OnOutputWriterChanged()
		{
			var outputWriter = Controller.Profile.OutputSettings.OutputWriter;

			// Only the automatic writer can face sources needing different formats; any explicit
			// writer clears the warning.
			if (outputWriter is AutoOutputWriter)
			{
				IEnumerable<IInputReaderPlugIn> inputReaderPlugIns;
				// The out sequence lists the reader plug-ins of the sources; when they are not
				// compatible its display names fill the warning, one per line.
				var areCompatible = BatchImageGeneratorHelpers.AreBatchImagesCompatibleForAutoOutputWriter(Controller.BatchImages.Select(b => b.BatchImage), out inputReaderPlugIns);
				if (!areCompatible)
				{
					var plugInNames = string.Join(Environment.NewLine, inputReaderPlugIns.Select(p => p.DisplayName));
					OutputWriterWarning = Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkApp", "Wizard.Output.ImageFormat.ReadOnly", plugInNames).Trim();
				}
				else
				{
					OutputWriterWarning = null;
				}
			}
			else
			{
				OutputWriterWarning = null;
			}
		}
	}
}
