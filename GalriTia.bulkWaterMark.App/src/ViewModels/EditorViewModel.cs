/*
 * View model of the watermark profile editor window: it holds the edited WatermarkProfile and the
 * selected layer or layer group, and exposes commands for new, open and save, adding, cutting,
 * copying, pasting, deleting and reordering layers and groups, undo and redo, and the layer list.
 * The constructor builds one sidebar button per layer plug-in, bound to the add commands. A change
 * handler follows whichever profile is current and makes those buttons re-check their state when a
 * group's layers are added or removed. Loading a profile and the Save command run in background
 * actions that raise IsBusy, while prompts and file dialogs stay on the UI thread. Closing asks to
 * save a dirty profile, then disposes the layer list, the editor control and the profile caches.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using GalriTia.bulkWaterMark.App.Helpers;
using GalriTia.bulkWaterMark.App.Views;
using GalriTia.bulkWaterMark.Core.Composition;
using GalriTia.bulkWaterMark.Core.Licensing;
using GalriTia.Common.Base;
using GalriTia.Common.Extensions;
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.Common.Threading;
using GalriTia.Common.UI.Base;
using GalriTia.Common.UI.FileDialog;
using GalriTia.Common.UI.Shell;
using GalriTia.Common.UI.UndoRedo;
using GalriTia.Common.UI.UserControls;
using GalriTia.GrfX.Framework.Composition;
using GalriTia.GrfX.Framework.Composition.Interfaces;
using GalriTia.GrfX.Framework.PlugIns.Interfaces;
using GalriTia.GrfX.Framework.UserControls;
using GalriTia.GrfX.Helpers;
using Help = GalriTia.Common.UI.Help;

namespace GalriTia.bulkWaterMark.App.ViewModels
{
	/// <summary>
	/// Window, DialogResult and OnNotifyPropertyChanged come from WindowViewModelBase.
	/// </summary>
	public class EditorViewModel : WindowViewModelBase
	{
		#region Fields

		// Profile
		private WatermarkProfile _profile;
		/// <summary>
		/// Exposed through PreviewImageFilename, which raises a change notification on every set,
		/// even for an unchanged value.
		/// </summary>
		private string _previewImageFilename;

		// Editor
		private IProfileEditorCompositionObject _selectedCompositionObject;

		// Encapsulated objects
		private Layer _clipboardLayer;

		/// <summary>
		/// One button per layer plug-in, in the order PlugInHelper returns them; filled once in the
		/// constructor.
		/// </summary>
		private ObservableCollection<ICommandSource> _addLayerButtons;

		// Layer list and effects panel
		private ProfileViewModel _profileViewModel;
		private ImageFXViewModel _imageFXViewModel;

		// Thread action handling
		private bool _isBusy;

		#endregion

		#region Constructor

		/// <summary>
		/// The profile must not be null, because the lines after the assignment call into it
		/// directly.
		/// </summary>
		public EditorViewModel( WatermarkProfile profile )
		{
			Profile = profile;
			// The Profile setter has already attached OnProfileChanged, so this removal and
			// re-adding leave exactly one subscription rather than two.
			_profile.PropertyObjectChanged -= OnProfileChanged;
			_profile.PropertyObjectChanged += OnProfileChanged;

			// Profile command initialization
			NewProfileCommand = new RelayCommand( ExecuteNewProfileCommand );
			OpenProfileCommand = new RelayCommand( ExecuteOpenProfileCommand );
			SaveProfileCommand = new RelayCommand( ExecuteSaveProfileCommand, CanExecuteSaveProfileCommand );
			UndoCommand = new RelayCommand( ExecuteUndoCommand, CanExecuteUndoCommand );
			RedoCommand = new RelayCommand( ExecuteRedoCommand, CanExecuteRedoCommand );
			// AddLayerCommand and AddLayerTemplateCommand must exist before the button loop below,
			// because each button copies the property's current value into its Command when it is
			// built.
			AddLayerCommand = new RelayCommand<ILayerPlugIn>( ExecuteAddLayerCommand, CanExecuteAddLayerCommand );
			AddLayerTemplateCommand = new RelayCommand<ILayerTemplate>( ExecuteAddLayerTemplateCommand );
			CutLayerCommand = new RelayCommand( ExecuteCutLayerCommand, CanExecuteCutLayerCommand );
			CopyLayerCommand = new RelayCommand( ExecuteCopyLayerCommand, CanExecuteCopyLayerCommand );
			PasteLayerCommand = new RelayCommand( ExecutePasteLayerCommand, CanExecutePasteLayerCommand );
			DeleteObjectCommand = new RelayCommand( ExecuteDeleteObjectCommand, CanExecuteDeleteObjectCommand );
			MoveLayerToBackgroundCommand = new RelayCommand( ExecuteMoveObjectToBackgroundCommand, CanExecuteMoveObjectToBackgroundCommand );
			MoveLayerToForegroundCommand = new RelayCommand( ExecuteMoveObjectToForegroundCommand, CanExecuteMoveObjectToForegroundCommand );

			AddLayerButtons = new ObservableCollection<ICommandSource>();
			// Plug-ins implementing ITemplateableLayerPlugIn get a drop-down that lists their
			// templates; every other layer plug-in gets a plain button that passes the plug-in
			// itself as the command parameter.
			foreach( ILayerPlugIn layerPlugIn in Singleton<PlugInHelper>.Instance.GetPlugInsOfType<ILayerPlugIn>() )
			{
				ICommandSource button;
				if( !(layerPlugIn is ITemplateableLayerPlugIn) )
				{
					button = CreateAddLayerButton( layerPlugIn );
				}
				else
				{
					button = CreateAddLayerTemplateButton( (ITemplateableLayerPlugIn)layerPlugIn );
				}

				AddLayerButtons.Add( button );
			}

			CreateLayerGroupCommand = new RelayCommand( ExecuteCreateLayerGroupCommand, CanExecuteCreateLayerGroupCommand );
			ShowLayerListCommand = new RelayCommand( ExecuteShowLayerListCommand );
			ShowHelpCommand = new RelayCommand( ExecuteShowHelpCommand );
		}

		#endregion

		#region Public properties

		public WatermarkProfile Profile
		{
			get { return _profile; }
			set
			{
				// The change handler moves with the profile, so New and Open keep the sidebar buttons
				// in step with the profile shown.
				if( _profile != null )
				{
					_profile.PropertyObjectChanged -= OnProfileChanged;
				}
				_profile = value;
				if( _profile != null )
				{
					_profile.PropertyObjectChanged += OnProfileChanged;
				}
				// ProfileFilename is derived from the profile's FileName, so it is announced
				// together with Profile.
				OnNotifyPropertyChanged( "Profile" );
				OnNotifyPropertyChanged( "ProfileFilename" );
				// An open layer list is built again once the editor control shows the new profile
				// (Open sets it on a worker thread; the binding reaches the control on the UI thread).
				if( ProfileViewModel != null )
				{
					// Background priority queues the rebuild behind pending binding work;
					// RefreshLayerList checks again that the list is still shown and that a
					// profile is set.
					Application.Current.Dispatcher.BeginInvoke( new Action( RefreshLayerList ), DispatcherPriority.Background );
				}
			}
		}

		public string ProfileFilename
		{
			get
			{
				// Example: a FileName ending in "Logo.profile" gives "Logo"; a profile without a
				// file name shows the localized untitled text instead. The getter reads _profile
				// without a null check, so it needs a profile.
				if( !string.IsNullOrEmpty( _profile.FileName ) )
				{
					return Path.GetFileNameWithoutExtension( _profile.FileName );
				}
				return Singleton<LocalizationHelper>.Instance.ResolveLocalization( "bulkWaterMarkApp", "ProfileEditor.UntitledProfile" );
			}
		}

		public string PreviewImageFilename
		{
			get { return _previewImageFilename; }
			set
			{
				_previewImageFilename = value;
				OnNotifyPropertyChanged( "PreviewImageFilename" );
			}
		}

		public IProfileEditorCompositionObject SelectedCompositionObject
		{
			get { return _selectedCompositionObject; }
			set
			{
				_selectedCompositionObject = value;
				OnNotifyPropertyChanged( "SelectedCompositionObject" );
				// The effects panel follows the selected layer.
				var layer = value as Layer;
				// Selecting the same layer again keeps the existing ImageFXViewModel. Selecting a
				// group, or clearing the selection, gives a null layer, which differs from any
				// shown layer and sets the panel to null.
				if( ImageFXViewModel == null || ImageFXViewModel.SelectedLayer != layer )
				{
					ImageFXViewModel = layer != null ? new ImageFXViewModel( layer ) : null;
				}
			}
		}

		/// <summary>
		/// The layer list; null while it is hidden.
		/// </summary>
		public ProfileViewModel ProfileViewModel
		{
			get { return _profileViewModel; }
			private set
			{
				_profileViewModel = value;
				OnNotifyPropertyChanged( "ProfileViewModel" );
			}
		}

		/// <summary>
		/// The image effects of the selected layer; null when no layer is selected.
		/// </summary>
		public ImageFXViewModel ImageFXViewModel
		{
			get { return _imageFXViewModel; }
			private set
			{
				_imageFXViewModel = value;
				OnNotifyPropertyChanged( "ImageFXViewModel" );
			}
		}

		/// <summary>
		/// Set to true by StartThreadAction before the work starts, and back to false by the
		/// callback it passes with the work.
		/// </summary>
		public bool IsBusy
		{
			get { return _isBusy; }
			set
			{
				_isBusy = value;
				OnNotifyPropertyChanged( "IsBusy" );
			}
		}

		public ObservableCollection<ICommandSource> AddLayerButtons
		{
			get { return _addLayerButtons; }
			private set
			{
				_addLayerButtons = value;
				OnNotifyPropertyChanged( "AddLayerButtons" );
			}
		}

		/// <summary>
		/// Target group for add and paste: an explicitly selected group first, then the group
		/// flagged IsSelected, then the profile's first group.
		/// </summary>
		private LayerGroup SelectedLayerGroup
		{
			get
			{
				var selectedLayerGroup = SelectedCompositionObject as LayerGroup;
				if( selectedLayerGroup == null )
				{
					// SingleOrDefault throws if more than one group is flagged IsSelected.
					selectedLayerGroup = Profile.LayerGroups.SingleOrDefault( l => l.IsSelected );
				}
				if( selectedLayerGroup == null )
				{
					// First throws when the profile has no groups; the delete command refuses to
					// remove the last remaining group.
					return Profile.LayerGroups.First();
				}
				return selectedLayerGroup;
			}
		}

		#endregion

		#region Commands

		/// <summary>
		/// Each command is created once in the constructor; the private setters keep views bound to
		/// those same instances.
		/// </summary>
		public IRelayCommand NewProfileCommand { get; private set; }
		public IRelayCommand OpenProfileCommand { get; private set; }
		public IRelayCommand SaveProfileCommand { get; private set; }
		public IRelayCommand UndoCommand { get; private set; }
		public IRelayCommand RedoCommand { get; private set; }
		public IRelayCommand AddLayerCommand { get; private set; }
		public IRelayCommand AddLayerTemplateCommand { get; private set; }
		public IRelayCommand DeleteObjectCommand { get; private set; }
		public IRelayCommand ShowLayerListCommand { get; private set; }
		public IRelayCommand CutLayerCommand { get; private set; }
		public IRelayCommand CopyLayerCommand { get; private set; }
		public IRelayCommand PasteLayerCommand { get; private set; }
		public IRelayCommand MoveLayerToBackgroundCommand { get; private set; }
		public IRelayCommand MoveLayerToForegroundCommand { get; private set; }
		public IRelayCommand CreateLayerGroupCommand { get; private set; }
		public IRelayCommand ShowHelpCommand { get; private set; }

		#endregion

		#region WindowViewModelBase implementation

		/// <summary>
		/// A clean profile closes with DialogResult true. A dirty one gets a Yes/No/Cancel prompt;
		/// Cancel, and any failed or cancelled save, set eventArgs.Cancel and return before
		/// anything is disposed, so the window stays open and usable.
		/// </summary>
		protected override void OnClosing( CancelEventArgs eventArgs )
		{
			WatermarkProfile profile = Profile;
			if( !( profile.IsDirty ) )
			{
				DisposeProfileEditorControl();
				DialogResult = true;
				return;
			}

			MessageBoxResult result = MessageBox.Show( Window, Singleton<LocalizationHelper>.Instance.ResolveLocalization( "bulkWaterMarkApp", "ProfileEditor.PromptSaveChanges" ), Singleton<AppHelper>.Instance.Title, MessageBoxButton.YesNoCancel, MessageBoxImage.Question );

			// Prevent windows to be closed
			if( result == MessageBoxResult.Cancel )
			{
				eventArgs.Cancel = true;
				return;
			}

			var saveAndClose = false;
			if( result == MessageBoxResult.Yes )
			{
				// A profile that already has a file is saved to it by passing null as the name; an
				// unsaved one gets a Save As dialog first.
				if( profile.HasBeenSaved )
				{
					if( ProfileHelper.SaveProfile( profile, Window, null ) )
					{
						RecentFileHelper.AddRecentFile( profile.FileName );
					}
					else
					{
						eventArgs.Cancel = true;
						return;
					}
				}
				else
				{
					string fileName;
					if( Singleton<FileDialogHelper>.Instance.ShowDialog<ProfileFileDialogType>( FileDialogMode.Save, out fileName, Window, null ) )
					{
						if( ProfileHelper.SaveProfile( Profile, Window, fileName ) )
						{
							RecentFileHelper.AddRecentFile( profile.FileName );
						}
						else
						{
							eventArgs.Cancel = true;
							return;
						}
					}
					else
					{
						// A cancelled Save As keeps the window open, so unsaved changes are not lost.
						eventArgs.Cancel = true;
						return;
					}
				}
				// Reached only after a successful save, so true here means the changes were
				// written.
				saveAndClose = true;
			}
			
			// No discards the changes, and the window closes with DialogResult false.
			if( result == MessageBoxResult.No )
			{
				saveAndClose = false;
			}

			// Dispose clipboard layer object
			if( _clipboardLayer != null && !_clipboardLayer.IsDisposed )
			{
				// The clipboard layer is a clone that is never inserted into a profile, so this
				// view model disposes it; the IsDisposed check avoids disposing it twice.
				_clipboardLayer.Dispose();
			}

			// Runs last, because it sets _profile to null.
			DisposeProfileEditorControl();

			// Close dialog
			DialogResult = saveAndClose;
		}

		#endregion

		#region Helper methods

		/// <summary>
		/// The plug-in is the CommandParameter, so AddLayerCommand receives it in both Execute and
		/// CanExecute. Example: a plug-in named "Text" gets the spotlight id "AddText", and the
		/// tooltip fills the localized text with the display name.
		/// </summary>
		private ICommandSource CreateAddLayerButton( ILayerPlugIn layerPlugIn )
		{
			var button = new ImageButton
			{
				Content = layerPlugIn.DisplayName,
				ImageSource = layerPlugIn.IconImageSource,
				Margin = new System.Windows.Thickness( 3 ),
				Command = AddLayerCommand,
				CommandParameter = layerPlugIn,
				ToolTip = string.Format( Singleton<LocalizationHelper>.Instance.ResolveLocalization( "bulkWaterMarkApp", "ProfileEditor.AddLayer" ), layerPlugIn.DisplayName ),
			};
			Help.Spotlight.SetId( button, string.Format( "Add{0}", layerPlugIn.Name ) );

			return button;
		}

		private ICommandSource CreateAddLayerTemplateButton( ITemplateableLayerPlugIn templateableLayerPlugIn )
		{
			var button = new DropDownSelectionButton
			{
				Content = templateableLayerPlugIn.DisplayName,
				Margin = new System.Windows.Thickness( 3 ),
				Command = AddLayerTemplateCommand,
				ToolTip = string.Format( Singleton<LocalizationHelper>.Instance.ResolveLocalization( "bulkWaterMarkApp", "ProfileEditor.AddLayer" ), templateableLayerPlugIn.DisplayName ), 
			};
			// The image binds to SelectedItem.Icon on the button itself, so the icon follows the
			// chosen template.
			var imageSourceBinding = new Binding( "SelectedItem.Icon" ) { Source = button };
			button.SetBinding( DropDownSelectionButton.ImageSourceProperty, imageSourceBinding );
			button.ItemsSource = templateableLayerPlugIn.Templates;
			// The first template is preselected, so the plug-in must offer at least one template;
			// First throws on an empty sequence.
			button.SelectedItem = templateableLayerPlugIn.Templates.First();
			// The drop-down view gets the button itself as its DataContext.
			button.DropDownContent = new LayerTemplatesView { DataContext = button };
			Help.Spotlight.SetId( button, string.Format( "Add{0}", templateableLayerPlugIn.Name ) );
			Help.Spotlight.SetMode( button, Help.SpotlightMode.MultiLine );
			return button;
		}

		/// <summary>
		/// Saves the dirty profile before New or Open replaces it, through Save As when it has no file
		/// yet. False when the save failed or the dialog was cancelled.
		/// </summary>
		private bool SaveProfileBeforeReplacing()
		{
			// fileName stays null when the profile already has a file. Only an unsaved profile
			// opens the Save As dialog, and cancelling that dialog returns false before anything
			// is written.
			string fileName = null;
			if( !Profile.HasBeenSaved && !Singleton<FileDialogHelper>.Instance.ShowDialog<ProfileFileDialogType>( FileDialogMode.Save, out fileName, Window, null ) )
			{
				return false;
			}
			if( !ProfileHelper.SaveProfile( Profile, Window, fileName ) )
			{
				return false;
			}
			// The recent-file entry uses Profile.FileName as it stands after the save.
			RecentFileHelper.AddRecentFile( Profile.FileName );
			return true;
		}

		/// <summary>
		/// IsBusy is raised on the calling thread before ThreadingHelper.Invoke receives the
		/// action; the lambda passed after it clears IsBusy again.
		/// </summary>
		private void StartThreadAction( Action action )
		{
			IsBusy = true;
			ThreadingHelper.Invoke( action, () => IsBusy = false, null, DispatcherPriority.Background );
		}

		#endregion

		#region Command implementations

		#region Profile

		/// <summary>
		/// Cancel, and a failed or cancelled save, leave the current profile in place; only Yes
		/// with a successful save, or No, replaces it.
		/// </summary>
		private void ExecuteNewProfileCommand()
		{
			if( Profile != null && Profile.IsDirty )
			{
				MessageBoxResult result = MessageBox.Show( Singleton<LocalizationHelper>.Instance.ResolveLocalization( "bulkWaterMarkApp", "ProfileEditor.PromptSaveChanges" ), Singleton<AppHelper>.Instance.Title, MessageBoxButton.YesNoCancel, MessageBoxImage.Question );

				if( result == MessageBoxResult.Yes )
				{
					// The new profile replaces the old one only once it has been saved.
					if( SaveProfileBeforeReplacing() )
					{
						Profile = new WatermarkProfile();
					}
					return;
				}
				if( result == MessageBoxResult.No )
				{
					Profile = new WatermarkProfile();
					return;
				}
			}
			else
			{
				Profile = new WatermarkProfile();
				return;
			}
		}

		/// <summary>
		/// Compares the absolute paths that FileInfo builds, using ordinal, case-sensitive string
		/// equality; a profile without a file name never matches. Example: a relative name and the
		/// full path of the same file compare equal, because FileInfo resolves the relative name
		/// against the current directory.
		/// </summary>
		private bool IsFilePathIdenticalWithCurrentProfileFilePath( string fileName )
		{
			if( string.IsNullOrEmpty( _profile.FileName ) )
			{
				return false;
			}
			var fileInfo = new FileInfo( fileName );
			var profileInfo = new FileInfo( _profile.FileName );
			return fileInfo.FullName == profileInfo.FullName;
		}
		
		/// <summary>
		/// The three branches differ only in what happens before loading: Yes saves the dirty
		/// profile, No discards it, and a clean profile goes straight to the dialog. Choosing the
		/// file that is already open returns without reloading. With no profile at all, the command
		/// does nothing.
		/// </summary>
		private void ExecuteOpenProfileCommand()
		{
			if( Profile != null && Profile.IsDirty )
			{
				MessageBoxResult result = MessageBox.Show( Singleton<LocalizationHelper>.Instance.ResolveLocalization( "bulkWaterMarkApp", "ProfileEditor.PromptSaveChanges" ), Singleton<AppHelper>.Instance.Title, MessageBoxButton.YesNoCancel, MessageBoxImage.Question );

				if( result == MessageBoxResult.Yes )
				{
					string fileName;
					// The file is chosen before the save, so cancelling the Open dialog also skips
					// the save.
					if( Singleton<FileDialogHelper>.Instance.ShowDialog<ProfileFileDialogType>( FileDialogMode.Open, out fileName, Window, null ) )
					{
						if( IsFilePathIdenticalWithCurrentProfileFilePath( fileName ) )
						{
							//nothing to do here!
							return;
						}
						// The dirty profile is saved first, on the UI thread (its Save As dialog
						// needs it), then the chosen file is loaded in a background action.
						if( !SaveProfileBeforeReplacing() )
						{
							return;
						}
						// A null result from LoadProfileFromFile leaves the current profile
						// untouched. Otherwise the old profile is disposed, and the new one gets
						// its renderer cache before the setter announces it to bindings.
						StartThreadAction( ( ) =>
						                   	{
						                   		WatermarkProfile newProfile = fileName.LoadProfileFromFile( );
						                   		if( newProfile == null )
						                   		{
						                   			return;
						                   		}

						                   		Profile.Dispose( );
						                   		newProfile.CreateRendererCache( );
						                   		Profile = newProfile;
						                   	}
							);
					}
				}
				else if( result == MessageBoxResult.No )
				{
					string fileName;
					if( Singleton<FileDialogHelper>.Instance.ShowDialog<ProfileFileDialogType>( FileDialogMode.Open, out fileName, Window, null ) )
					{
						if( IsFilePathIdenticalWithCurrentProfileFilePath( fileName ) )
						{
							//nothing to do here!
							return;
						}
						// Same load sequence as the Yes branch, but the changes are dropped
						// without saving.
						StartThreadAction( ( ) =>
						                   	{
						                   		WatermarkProfile newProfile = fileName.LoadProfileFromFile( );
						                   		if( newProfile == null )
						                   		{
						                   			return;
						                   		}

						                   		Profile.Dispose( );
						                   		newProfile.CreateRendererCache( );
						                   		Profile = newProfile;
						                   	}
							);
					}
				}
			}
			else if( Profile != null )
			{
				// Clean profile: same load sequence, with no prompt.
				string fileName;
				if( Singleton<FileDialogHelper>.Instance.ShowDialog<ProfileFileDialogType>( FileDialogMode.Open, out fileName, Window, null ) )
				{
					if( IsFilePathIdenticalWithCurrentProfileFilePath( fileName ) )
					{
						//nothing to do here!
						return;
					}
					StartThreadAction( ( ) =>
					                   	{
					                   		WatermarkProfile newProfile = fileName.LoadProfileFromFile( );
					                   		if( newProfile == null )
					                   		{
					                   			return;
					                   		}

					                   		Profile.Dispose( );
					                   		newProfile.CreateRendererCache( );
					                   		Profile = newProfile;
					                   	}
						);
				}
			}
		}

		private bool CanExecuteSaveProfileCommand()
		{
			// Save is enabled only while the profile has unsaved changes.
			return Profile.IsDirty;
		}

		private void ExecuteSaveProfileCommand()
		{
			// Prevent crash on deletion of a thumbnail renderer in ListBox during hangover due to race condition
			SelectedCompositionObject = null;

			if( !Profile.HasBeenSaved )
			{
				string fileName;
				// The Save As dialog runs on the UI thread; only the save itself goes into the
				// background action.
				if( Singleton<FileDialogHelper>.Instance.ShowDialog<ProfileFileDialogType>( FileDialogMode.Save, out fileName, Window, null ) )
				{
					StartThreadAction( ( ) =>
					                   	{
					                   		if( ProfileHelper.SaveProfile( Profile, Window, fileName ) )
					                   		{
					                   			RecentFileHelper.AddRecentFile( fileName );
					                   			// A Save As gives the profile a file name, so
					                   			// ProfileFilename is announced again; an in-place
					                   			// save keeps the name and sends no notification.
					                   			OnNotifyPropertyChanged( "ProfileFilename" );
					                   		}
					                   	} );
				}
			}
			else
			{
				StartThreadAction( ( ) =>
				                   	{
				                   		if( ProfileHelper.SaveProfile( Profile, Window, null ) )
				                   		{
				                   			RecentFileHelper.AddRecentFile( Profile.FileName );
				                   		}
				                   	} );
			}
		}

		#endregion

		#region Layers

		/// <summary>
		/// While any layer is not in LayerState.Available, the add does nothing. The new layer goes
		/// to index 0 of the target group, the end that the move-to-foreground command moves
		/// toward, and becomes the selection, which also opens its effects panel.
		/// </summary>
		private void ExecuteAddLayerCommand( ILayerPlugIn layerPlugIn )
		{
			if( Profile.Layers.Any( l => l.LayerState != LayerState.Available ) )
			{
				return;
			}

			// Create new layer
			Layer createdLayer = layerPlugIn.GetInstance<Layer>();
			SelectedLayerGroup.Layers.Insert( 0, createdLayer );
			SelectedCompositionObject = createdLayer;
		}

		/// <summary>
		/// Allows at most one batch image replacement layer: once the profile has one, plug-ins
		/// whose factory type derives from BatchImageReplacementLayer are disabled. A null profile
		/// or plug-in leaves the command enabled. OnProfileChanged makes the buttons re-check this
		/// when layers are added or removed.
		/// </summary>
		private bool CanExecuteAddLayerCommand( ILayerPlugIn layerPlugIn )
		{
			if( _profile != null && layerPlugIn != null && _profile.HasBatchImageReplacementLayer && layerPlugIn.FactoryType.IsSubclassOf( typeof( BatchImageReplacementLayer ) ) )
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// The template creates the layer; it is placed at index 0 and selected in the same way as
		/// a plug-in layer.
		/// </summary>
		private void ExecuteAddLayerTemplateCommand( ILayerTemplate layerTemplate )
		{
			// Create new layer
			Layer createdLayer = layerTemplate.CreateLayer();
			SelectedLayerGroup.Layers.Insert( 0, createdLayer );
			SelectedCompositionObject = createdLayer;
		}

		private bool CanExecuteCutLayerCommand()
		{
			return SelectedCompositionObject is Layer;
		}

		private void ExecuteCutLayerCommand()
		{
			var layer = (Layer)SelectedCompositionObject;
			// The clone is taken before Remove, while the layer is still in its group.
			_clipboardLayer = (Layer)layer.Clone();

			// Remove layer from profile
			layer.Remove();

			// Paste layer is available now
			PasteLayerCommand.RaiseCanExecuteChanged();
		}

		private bool CanExecuteCopyLayerCommand()
		{
			return SelectedCompositionObject is Layer;
		}

		private void ExecuteCopyLayerCommand()
		{
			var layer = (Layer)SelectedCompositionObject;
			_clipboardLayer = (Layer)layer.Clone();

			// Paste layer is available now
			PasteLayerCommand.RaiseCanExecuteChanged();
		}

		private bool CanExecutePasteLayerCommand()
		{
			// Pasting is blocked when the clipboard holds a batch image replacement layer and the
			// profile already has one; with an empty clipboard the command stays disabled.
			if( _clipboardLayer is BatchImageReplacementLayer && _profile.HasBatchImageReplacementLayer )
			{
				return false;
			}
			return _clipboardLayer != null;
		}

		private void ExecutePasteLayerCommand()
		{
			// A fresh clone is inserted each time, so one cut or copy can be pasted repeatedly
			// without the clipboard object itself entering the profile. The pasted layer goes to
			// index 0 of SelectedLayerGroup and is not selected.
			var clonedLayer = _clipboardLayer.Clone() as Layer;
			SelectedLayerGroup.Layers.Insert( 0, clonedLayer );
		}

		#endregion

		#region LayerGroups

		private bool CanExecuteDeleteObjectCommand()
		{
			// Check if no group is selected or if only one layer group exists
			if( SelectedCompositionObject is LayerGroup && Profile.LayerGroups.Count == 1 )
			{
				return false;
			}

			// A layer can be deleted whenever one is selected; a group only while more than one
			// exists, so SelectedLayerGroup always has a group to fall back to.
			return SelectedCompositionObject != null;
		}

		private void ExecuteDeleteObjectCommand()
		{
			if( SelectedCompositionObject is Layer )
			{
				Layer layerToDelete = (Layer)SelectedCompositionObject;
				layerToDelete.Remove();
			}
			else if( SelectedCompositionObject is LayerGroup )
			{
				Profile.LayerGroups.Remove( (LayerGroup)SelectedCompositionObject );
			}

			// Clearing the selection afterwards also drops the effects panel of a deleted layer.
			SelectedCompositionObject = null;
		}

		private bool CanExecuteMoveObjectToForegroundCommand()
		{
			IProfileEditorCompositionObject outerCompositionObject = SelectedCompositionObject;

			Layer layer = outerCompositionObject as Layer;
			// Nothing selected, or a layer that sits in a placeholder, cannot move.
			if( outerCompositionObject == null || ( layer != null && layer.IsInPlaceholder ) )
			{
				return false;
			}

			if( outerCompositionObject is Layer )
			{
				// Only visible items and the selection itself count. The move is disabled when the
				// selection is already the first of them.
				Layer firstVisibleLayer = ( (Layer)outerCompositionObject ).LayerGroup.Layers.FirstOrDefault( l => l.IsVisible || l == outerCompositionObject );
				// Example: in [H, A, B] with H hidden, A's first visible-or-self item is A itself,
				// so A cannot move forward, while B can.
				return firstVisibleLayer != outerCompositionObject;
			}
			if( outerCompositionObject is LayerGroup )
			{
				// Groups follow the same rule over the profile's group list.
				LayerGroup firstVisibleLayerGroup = outerCompositionObject.Profile.LayerGroups.FirstOrDefault( l => l.IsVisible || l == outerCompositionObject );
				return firstVisibleLayerGroup != outerCompositionObject;
			}
			return false;
		}

		private void ExecuteMoveObjectToForegroundCommand()
		{
			IProfileEditorCompositionObject outerCompositionObject = SelectedCompositionObject;

			if( outerCompositionObject is Layer )
			{
				Layer layerToMove = (Layer)outerCompositionObject;
				LayerGroup layerGroupOfLayer = layerToMove.LayerGroup;

				// The index comes from a snapshot taken before the removal. When CanExecute held,
				// the index is at least 1, so index minus one is a valid Insert position.
				List<Layer> layers = layerGroupOfLayer.Layers.ToList();
				int indexOfLayerToMove = layers.IndexOf( layerToMove );
				int indexOfLayerInForeground = indexOfLayerToMove - 1;

				// Removal and reinsertion run inside one UndoRedoTransaction scope with an empty
				// name, which is disposed after the insert.
				using( new UndoRedoTransaction( "" ) )
				{
					layerToMove.Remove();
					// Example: [A, B, C] with B selected: removing B gives [A, C], and inserting
					// at 0 gives [B, A, C]. The step is one position in the full list, hidden
					// layers included.
					layerGroupOfLayer.Layers.Insert( indexOfLayerInForeground, layerToMove );
				}
			}
			else if( outerCompositionObject is LayerGroup )
			{
				var layerGroupToMove = (LayerGroup)outerCompositionObject;

				// Example: groups [G1, G2] with G2 selected: index 1 minus 1 is 0, so G2 is
				// reinserted first.
				int indexOfLayerGroupInForeground = Profile.LayerGroups.IndexOf( layerGroupToMove ) - 1;

				using( new UndoRedoTransaction( "" ) )
				{
					// Remove and insert layer group in runtime
					Profile.LayerGroups.Remove( layerGroupToMove );
					Profile.LayerGroups.Insert( indexOfLayerGroupInForeground, layerGroupToMove );
				}
			}
		}

		private bool CanExecuteMoveObjectToBackgroundCommand()
		{
			IProfileEditorCompositionObject outerCompositionObject = SelectedCompositionObject;

			Layer layer = outerCompositionObject as Layer;
			if( outerCompositionObject == null || ( layer != null && layer.IsInPlaceholder ) )
			{
				return false;
			}

			if( outerCompositionObject is Layer )
			{
				// The move is disabled when the selection is already the last of the visible items of
				// its group and itself.
				Layer lastVisibleLayer = ( (Layer)outerCompositionObject ).LayerGroup.Layers.LastOrDefault( l => l.IsVisible || l == outerCompositionObject );
				return lastVisibleLayer != outerCompositionObject;
			}
			if( outerCompositionObject is LayerGroup )
			{
				LayerGroup lastVisibleLayerGroup = outerCompositionObject.Profile.LayerGroups.LastOrDefault( l => l.IsVisible || l == outerCompositionObject );
				return lastVisibleLayerGroup != outerCompositionObject;
			}
			return false;
		}

		private void ExecuteMoveObjectToBackgroundCommand()
		{
			IProfileEditorCompositionObject outerCompositionObject = SelectedCompositionObject;

			if( outerCompositionObject is Layer )
			{
				Layer layerToMove = (Layer)outerCompositionObject;
				LayerGroup layerGroupOfLayer = layerToMove.LayerGroup;

				List<Layer> layers = layerGroupOfLayer.Layers.ToList();
				int indexOfLayerToMove = layers.IndexOf( layerToMove );
				// When CanExecute held, the item is not last, so index plus one is at most the
				// count left after the removal, which is still a valid Insert position.
				int indexOfLayerInBackground = indexOfLayerToMove + 1;

				using( new UndoRedoTransaction( "" ) )
				{
					layerGroupOfLayer.Layers.Remove( layerToMove );
					// Example: [A, B, C] with B selected: removing B gives [A, C], and inserting
					// at 2 gives [A, C, B].
					layerGroupOfLayer.Layers.Insert( indexOfLayerInBackground, layerToMove );
				}
			}
			else if( outerCompositionObject is LayerGroup )
			{
				var layerGroupToMove = (LayerGroup)outerCompositionObject;

				// Example: groups [G1, G2] with G1 selected: index 0 plus 1 is 1, so after the
				// removal G1 is inserted after G2.
				int indexOfLayerGroupInBackground = Profile.LayerGroups.IndexOf( layerGroupToMove ) + 1;

				using( new UndoRedoTransaction( "" ) )
				{
					// Remove and insert layer group in runtime
					Profile.LayerGroups.Remove( layerGroupToMove );
					Profile.LayerGroups.Insert( indexOfLayerGroupInBackground, layerGroupToMove );
				}
			}
		}

		#endregion

		#region Undo/Redo

		private bool CanExecuteRedoCommand()
		{
			// Undo and redo go to the shared UndoRedoHelper singleton, and their availability is
			// read again on each CanExecute query.
			return Singleton<UndoRedoHelper>.GetInstance().HasRedoOperations;
		}

		private void ExecuteRedoCommand()
		{
			Singleton<UndoRedoHelper>.GetInstance().Redo();
		}

		private bool CanExecuteUndoCommand()
		{
			return Singleton<UndoRedoHelper>.GetInstance().HasUndoOperations;
		}

		private void ExecuteUndoCommand()
		{
			Singleton<UndoRedoHelper>.GetInstance().Undo();
		}

		#endregion

		private void ExecuteCreateLayerGroupCommand()
		{
			// Create and add new LayerGroup to the profile
			var createdLayerGroup = new LayerGroup( );
			// The new group goes first in the profile's list and becomes the selection, so later
			// adds and pastes target it through SelectedLayerGroup.
			Profile.LayerGroups.Insert( 0, createdLayerGroup );
			SelectedCompositionObject = createdLayerGroup;
		}

		private bool CanExecuteCreateLayerGroupCommand()
		{
			// Creating groups depends on the license; the app's LicenseFeatures value is cast to
			// the framework's GrfXLicenseFeatures type for the check.
			return Singleton<LicenseHelper>.Instance.LicenseInfo.IsFeatureEnabled( (GrfXLicenseFeatures)LicenseFeatures.LayerGroups );
		}

		/// <summary>
		/// Shows the layer list, or hides it when it is shown. It reads the previews of the editor
		/// control, so it is built once the control shows the profile.
		/// </summary>
		private void ExecuteShowLayerListCommand()
		{
			if( ProfileViewModel != null )
			{
				// Disposing before dropping the reference lets the old list detach; each show
				// builds a fresh ProfileViewModel.
				ProfileViewModel.Dispose();
				ProfileViewModel = null;
				return;
			}
			ProfileViewModel = new ProfileViewModel( Profile );
		}

		private void RefreshLayerList()
		{
			// Queued from the Profile setter, so by the time it runs the list may have been
			// hidden, or DisposeProfileEditorControl may have cleared _profile.
			if( ProfileViewModel == null || _profile == null )
			{
				return;
			}
			ProfileViewModel.Dispose();
			ProfileViewModel = new ProfileViewModel( Profile );
		}

		private void ExecuteShowHelpCommand()
		{
			Singleton<HelpWindowHelper>.Instance.Show();
		}

		#endregion

		#region Event handling

		private void OnProfileChanged( object sender, PropertyObjectChangedEventArgs e )
		{
			// Only notifications about a LayerGroup count, and only those with added or removed
			// items, since those are what change whether a batch image replacement layer exists.
			if( !(e.Object is LayerGroup ))
			{
				return;
			}

			if( e.NewItems != null || e.OldItems != null )
			{
				//hack to update enabled / disabled state of each 'sidebar' button
				AddLayerButtons.ForEach( b => ( b.Command as IRelayCommand ).RaiseCanExecuteChanged( ) );
			}
		}

		#endregion

		/// <summary>
		/// Final step of closing: after it, the handler is detached, the profile's caches are
		/// disposed, and _profile is null, so Profile and ProfileFilename can no longer be used.
		/// </summary>
		private void DisposeProfileEditorControl()
		{
			// The layer list leaves the editor control's events before the control goes.
			if( ProfileViewModel != null )
			{
				ProfileViewModel.Dispose();
				ProfileViewModel = null;
			}

			// Dispose each layer
			ProfileEditorControl profileEditorControl = Window.FindVisualChild<ProfileEditorControl>( );
			// Disposing the editor control also disposes the layers it shows, per the comment
			// above.
			profileEditorControl.Dispose( );

			// Detach from the GrfX profile events
			_profile.PropertyObjectChanged -= OnProfileChanged;
			// The caches are released before the reference is dropped, because nothing here can
			// reach the profile afterwards.
			_profile.DisposeCaches( );
			_profile = null;
		}
	}
}
