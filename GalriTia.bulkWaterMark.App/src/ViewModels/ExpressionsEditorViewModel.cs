/*
 * Backs a dialog that edits one string property of a layer as an expression and previews its
 * result against test images. The IDataErrorInfo indexer resolves the expression: each time
 * ExpressionText is validated, it runs the profile's resolver synchronously and refreshes prompt
 * variables. It then either publishes ResolvedText or stores the ExpressionException and its span
 * in StartIndex and Length, raising RefreshTextBox for the view. Raising a change for
 * "ExpressionText" is how settings edits, test image changes and prompt variable edits force a new
 * resolve. While open it changes the shared resolver's ResolveAsync, BatchImages and
 * CurrentBatchImage, and OnClosing undoes those changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using GalriTia.Common.Base;
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.Common.UI.Base;
using GalriTia.Common.UI.FileDialog;
using GalriTia.GrfX.Framework;
using GalriTia.GrfX.Framework.Composition;
using GalriTia.GrfX.Framework.Expressions.ExifExpressions;
using GalriTia.GrfX.Framework.Expressions;
using GalriTia.GrfX.Framework.FileDialogs;
using GalriTia.GrfX.Framework.Generators;
using GalriTia.GrfX.Framework.PlugIns.Interfaces;
using GalriTia.bulkWaterMark.App.Helpers;
using GalriTia.bulkWaterMark.App.Windows;
using GalriTia.Common.Extensions;

namespace GalriTia.bulkWaterMark.App.ViewModels
{
	public class ExpressionsEditorViewModel : WindowViewModelBase, IDataErrorInfo
	{
		private string _expressionText;
		private Layer _layer;
		private IExpressionsPlugIn _selectedExpressionContextPlugIn;
		private IExpression _selectedExpression;
		private readonly ExpressionResolver _expressionResolver;
		private string _resolvedText;
		private int _startIndex;
		private int _length;
		private ExpressionException _expressionException;

		private ObservableCollection<string> _testImageFilenames = new ObservableCollection<string>();
		private IEnumerable<Metadata> _testImageMetadata;
		private readonly BatchImage _originalPreviewBatchImage;

		public ExpressionsEditorViewModel(Layer layer, string propertyName)
		{
			// Resolution is switched off only around the read, so the editor loads the raw
			// expression text rather than its resolved value.
			layer.ResolveExpressions = false;
			ExpressionText = layer.GetProperty(propertyName) as string;
			layer.ResolveExpressions = true;

			Layer = layer;
			_expressionResolver = layer.Profile.ExpressionResolver;
			// The indexer needs the resolved result at once, so resolving is made synchronous here
			// and set back to asynchronous in OnClosing.
			_expressionResolver.ResolveAsync = false;

			OkCommand = new RelayCommand(() =>
                                         {
                                             // Only OK writes the edited text back to the layer,
                                             // so any other way of closing leaves the property as
                                             // it was.
                                             Layer.SetProperty(propertyName, ExpressionText);
                                             DialogResult = true;
                                             Close();
                                         });
			HelpCommand = new RelayCommand(OnExecuteHelpCommand);
			ShowExpressionContextSettingsCommand = new RelayCommand<ExpressionContext>(OnExecuteShowExpressionContextSettingsCommand, OnCanExecuteShowExpressionContextSettingsCommand);
			ErrorCodeLinkCommand = new RelayCommand(OnExecuteErrorCodeLinkCommand, OnCanExecuteErrorCodeLinkCommand);
			ShowOpenTestImageFileDialogCommand = new RelayCommand(SetPreviewImage);
			ClearTestImageFilenamesCommand = new RelayCommand(() => TestImageFilenames = Enumerable.Empty<string>());

			// The list is sorted by DisplayName, so the alphabetically first plug-in is
			// preselected; First() throws if no IExpressionsPlugIn is loaded.
			SelectedExpressionContextPlugIn = ExpressionContextPlugIns.First();

			// The image already current on the resolver is remembered so it is excluded from
			// disposal and kept current after closing.
			var previewBatchImage = _originalPreviewBatchImage = Layer.Profile.ExpressionResolver.CurrentBatchImage;
			if (previewBatchImage != null)
			{
				TestImageFilenames = new[] { previewBatchImage.Filename };
				TestImageMetadata = ExifExpressionContext.GetMetadata(previewBatchImage.Filename);
			}
		}

		public string ExpressionText
		{
			get { return _expressionText; }
			set
			{
				// Null is ignored, and the value is trimmed before the comparison, so adding or
				// removing surrounding whitespace alone raises no change.
				if (value == null) return;
				var trimmedValue = value.Trim();
				if (_expressionText == trimmedValue) return;

				_expressionText = trimmedValue;
				OnNotifyPropertyChanged("ExpressionText");
			}
		}

		public string ResolvedText
		{
			get
			{
				// Line breaks are removed so the preview fits on one line, and an empty result is
				// shown as null.
				return !string.IsNullOrEmpty(_resolvedText) ? _resolvedText.Replace(Environment.NewLine, string.Empty) : null;
			}
			private set
			{
				_resolvedText = value;
				OnNotifyPropertyChanged("ResolvedText");
			}
		}

		public Layer Layer
		{
			get { return _layer; }
			set
			{
				_layer = value;
				OnNotifyPropertyChanged("Layer");
			}
		}

		public IEnumerable<IExpressionsPlugIn> ExpressionContextPlugIns
		{
			get { return Singleton<PlugInHelper>.Instance.GetPlugInsOfType<IExpressionsPlugIn>().OrderBy(p => p.DisplayName); }
		}

		public IExpressionsPlugIn SelectedExpressionContextPlugIn
		{
			get { return _selectedExpressionContextPlugIn; }
			set
			{
				_selectedExpressionContextPlugIn = value;
				OnNotifyPropertyChanged("SelectedExpressionContextPlugIn");
			}
		}

		public IExpression SelectedExpression
		{
			get { return _selectedExpression; }
			set
			{
				_selectedExpression = value;
				OnNotifyPropertyChanged("SelectedExpression");
			}
		}

		/// <summary>
		/// Holds the message of the last resolve failure and is cleared whenever the indexer
		/// finishes without an error.
		/// </summary>
		public string Error
		{
			get
			{
				return _expressionException != null ? _expressionException.Message : null;
			}
		}

		/// <summary>
		/// For "ExpressionText" this resolves the expression and returns the error message, or null
		/// on success. Any other column only clears the stored error.
		/// </summary>
		public string this[string columnName]
		{
			get
			{
				if (columnName == "ExpressionText")
				{
					var profile = _layer.Profile;
					// Resolving here forces prompt variables on, so the profile's own setting is
					// saved and restored in finally.
					var resolvePromptVariables = profile.ResolvePromptVariables;
					// Handlers are detached before resolving. On success they are reattached after
					// RefreshPromptVariables, so values it adds are also subscribed. On an
					// ExpressionException they stay detached.
					profile.PromptVariableValues.ForEach(p => p.PropertyChanged -= OnPromptVariableValueChanged);
					try
					{
						var resolvedExpressionInfos = new List<ExpressionInfo>();
						profile.ResolvePromptVariables = true;
						var resolvedText = _expressionResolver.ResolveExpression(_layer, _expressionText, resolvedExpressionInfos, true);
						profile.RefreshPromptVariables(resolvedExpressionInfos);
						profile.PromptVariableValues.ForEach(p => p.PropertyChanged += OnPromptVariableValueChanged);
						// Null when resolving changes nothing; for example, text without
						// expressions such as "Hello" resolves to "Hello", so no preview is shown.
						ResolvedText = ExpressionText == resolvedText ? null : resolvedText;

						// A previously marked error span is cleared, and the view is told to
						// redraw only when one was actually set.
						if (Length != 0)
						{
							Length = 0;
							if (RefreshTextBox != null)
								RefreshTextBox(this, EventArgs.Empty);
						}
					}
					catch (ExpressionException e)
					{
						_expressionException = e;
						ErrorCodeLinkCommand.RaiseCanExecuteChanged();
						OnNotifyPropertyChanged("Error");

						ResolvedText = null;
						// The view is redrawn only when the span moves. For example, a new error
						// at StartIndex 6 with Length 4 replaces an old one at 0 with length 3.
						if (StartIndex != e.StartIndex || Length != e.Length)
						{
							StartIndex = e.StartIndex;
							Length = e.Length;
							if (RefreshTextBox != null)
								RefreshTextBox(this, EventArgs.Empty);
						}

						// Returning the message is what makes the binding show the expression as
						// invalid.
						return _expressionException.Message;
					}
					finally
					{
						profile.ResolvePromptVariables = resolvePromptVariables;
					}
				}

				// Reached after a successful resolve as well as for other columns.
				_expressionException = null;
				OnNotifyPropertyChanged("Error");
				return null;
			}
		}

		public int StartIndex
		{
			get { return _startIndex; }
			private set
			{
				_startIndex = value;
				OnNotifyPropertyChanged("StartIndex");
			}
		}

		public int Length
		{
			get { return _length; }
			private set
			{
				_length = value;
				OnNotifyPropertyChanged("Length");
			}
		}

		public ICommand OkCommand { get; private set; }
		public ICommand HelpCommand { get; private set; }
		public ICommand ShowExpressionContextSettingsCommand { get; private set; }
		public IRelayCommand ErrorCodeLinkCommand { get; private set; }
		public IRelayCommand ShowOpenTestImageFileDialogCommand { get; private set; }
		public IRelayCommand ClearTestImageFilenamesCommand { get; private set; }

		public string SelectedTestImage
		{
			// Read straight from the shared resolver, so it reflects whichever image is current
			// there.
			get { return Layer.Profile.ExpressionResolver.CurrentBatchImage != null ? Layer.Profile.ExpressionResolver.CurrentBatchImage.Filename : null; }
			set
			{
				if (value != null)
				{
					// The chosen file is loaded and made the resolver's current image, and its
					// metadata is listed for the expression picker.
					var batchImage = new BatchImage(value);
					batchImage.Load();
					Layer.Profile.ExpressionResolver.CurrentBatchImage = batchImage;
					TestImageMetadata = ExifExpressionContext.GetMetadata(value);
				}
				else
				{
					Layer.Profile.ExpressionResolver.CurrentBatchImage = null;
					TestImageMetadata = Enumerable.Empty<Metadata>();
				}

				OnNotifyPropertyChanged("SelectedTestImage");
				// Raising "ExpressionText" re-runs validation, so the preview is resolved against
				// the newly selected image.
				OnNotifyPropertyChanged("ExpressionText");
			}
		}

		public IEnumerable<string> TestImageFilenames
		{
			get { return _testImageFilenames; }
			set
			{
				_testImageFilenames = new ObservableCollection<string>(value);

				// Batch images from the previous list are disposed, except the one that was
				// current when the dialog opened, which was not created here.
				if (_expressionResolver.BatchImages != null)
					_expressionResolver.BatchImages.Where(b => b != _originalPreviewBatchImage).ForEach(b => b.Dispose());
				_expressionResolver.BatchImages = value.Select(f => new BatchImage(f));

				OnNotifyPropertyChanged("TestImageFilenames");
			}
		}

		public IEnumerable<Metadata> TestImageMetadata
		{
			get { return _testImageMetadata; }
			private set
			{
				_testImageMetadata = value;
				OnNotifyPropertyChanged("TestImageMetadata");
			}
		}

		/// <summary>
		/// Raised when the error span changes, so the view can re-mark the text box.
		/// </summary>
		public event EventHandler<EventArgs> RefreshTextBox;

		protected override void OnClosing(CancelEventArgs eventArgs)
		{
			// Undoes the constructor's changes to the shared resolver before the window closes.
			_expressionResolver.ResolveAsync = true;

			if (_expressionResolver.BatchImages != null)
				_expressionResolver.BatchImages.Where(b => b != _originalPreviewBatchImage).ForEach(b => b.Dispose());
			_expressionResolver.BatchImages = null;
			// A test image is cleared only if the dialog opened without one. Otherwise
			// CurrentBatchImage is left as it is.
			if (_originalPreviewBatchImage == null)
				_expressionResolver.CurrentBatchImage = null;

			// Detaching the handlers keeps prompt variable changes from calling into this closed
			// dialog.
			_layer.Profile.PromptVariableValues.ForEach(p => p.PropertyChanged -= OnPromptVariableValueChanged);

			base.OnClosing(eventArgs);
		}

		private void OnExecuteHelpCommand()
		{
			Singleton<HelpWindowHelper>.Instance.Show();
		}

		private void OnExecuteShowExpressionContextSettingsCommand(ExpressionContext context)
		{
			// A clone is edited, so cancelling leaves the profile's settings untouched. On OK the
			// clone replaces the original in the profile and the expression is validated again.
			var contextWithSettings = (IExpressionContextWithSettings) context;
			var settings = contextWithSettings.EnsureSettingsForProfile(_layer.Profile);
			var clonedSettings = (ExpressionContextSettings) settings.Clone();

			var win = new PlugInSettingsWindow(typeof(IExpressionsPlugIn))
			          {
			              DataContext = clonedSettings,
			              Owner = Window,
			              Title = string.Format(
			                  "{0} {1}",
			                  Singleton<PlugInHelper>.Instance.GetPlugInFromFactoryType(context.GetType()).DisplayName,
			                  Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkApp", "Settings")),
			          };

			if (win.ShowDialog() != true)
				return;

			_layer.Profile.ExpressionContextSettings.Remove(settings);
			_layer.Profile.ExpressionContextSettings.Add(clonedSettings);
			OnNotifyPropertyChanged("ExpressionText");
		}

		private bool OnCanExecuteShowExpressionContextSettingsCommand(ExpressionContext context)
		{
			return context is IExpressionContextWithSettings;
		}

		private void OnExecuteErrorCodeLinkCommand()
		{
			if (_expressionException == null)
				return;

			// A missing preview image links straight to the image picker.
			if (_expressionException.ErrorCode == ExpressionExceptionErrorCodes.NoPreviewImageSet && _expressionException.ErrorCode != null)
			{
				SetPreviewImage();
				return;
			}

			if (_expressionException.ErrorCode == ExpressionExceptionErrorCodes.ContextSettingsIncorrect && _expressionException.ErrorCode != null)
			{
				// The context name is the error span's text up to its first dot, lowercased. For
				// example, "abc.Def" gives "abc", which must match exactly one plug-in context, or
				// Single throws.
				var expression = _expressionText.Substring(_expressionException.StartIndex, _expressionException.Length);
				var contextName = expression.Split('.').First().ToLowerInvariant();
				var context = Singleton<PlugInHelper>.Instance.GetPlugInsOfType<IExpressionsPlugIn>().Select(p => p.GetInstance<ExpressionContext>()).Single(c => c.Name.ToLowerInvariant() == contextName);

				OnExecuteShowExpressionContextSettingsCommand(context);
			}
		}

		private bool OnCanExecuteErrorCodeLinkCommand()
		{
			// Enables the link only when the last error carries an error code.
			return _expressionException != null && _expressionException.ErrorCode != null;
		}

		private void SetPreviewImage()
		{
			string[] filenames;
			// Picked files are merged into the list without duplicates, and the first one becomes
			// the selected image. A cancelled dialog changes nothing.
			if (Singleton<FileDialogHelper>.Instance.ShowDialog<ImageFileDialogType>(FileDialogMode.Open, out filenames, null, null))
			{
				TestImageFilenames = TestImageFilenames.Union(filenames).Distinct();
				SelectedTestImage = filenames.FirstOrDefault();
			}
		}

		/// <summary>
		/// Any prompt variable edit re-validates the expression, so the preview uses the new value.
		/// </summary>
		private void OnPromptVariableValueChanged(object sender, PropertyChangedEventArgs e)
		{
			OnNotifyPropertyChanged("ExpressionText");
		}
	}
}
