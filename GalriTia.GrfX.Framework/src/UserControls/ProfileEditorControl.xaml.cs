/*
 * Hosts a Windows Forms profile editor inside a WPF user control and keeps the two in step. The
 * WinForms editor, wrapped in a scrolling panel, becomes the child of the Host element. Profile
 * and SelectedCompositionObject are dependency properties whose change callbacks push new values
 * into the editor. SelectedCompositionObject is also bound two-way to the editor, so selections
 * made inside it come back to WPF. Editor events are re-raised under this control's own events,
 * and Dispose tears down the editor and then the Host.
 */
using GalriTia.GrfX.Framework.Composition;
using GalriTia.GrfX.Framework.Composition.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace GalriTia.GrfX.Framework.UserControls
{
    public partial class ProfileEditorControl : UserControl, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Any change, whether from SetValue, a binding or a style, reaches ProfilePropertyChanged,
        /// which hands the new profile to the WinForms editor.
        /// </summary>
        public static readonly DependencyProperty ProfileProperty =
            DependencyProperty.Register("Profile", typeof(Profile), typeof(ProfileEditorControl),
                new FrameworkPropertyMetadata(new PropertyChangedCallback(ProfilePropertyChanged)));
        /// <summary>
        /// Bound two-way to the editor in the constructor; the change callback forwards a value
        /// only when it differs, which ends the round trip.
        /// </summary>
        public static readonly DependencyProperty SelectedCompositionObjectProperty =
            DependencyProperty.Register("SelectedCompositionObject", typeof(IProfileEditorCompositionObject), typeof(ProfileEditorControl),
                new FrameworkPropertyMetadata(new PropertyChangedCallback(SelectedCompositionObjectPropertyChanged)));

        /// <summary>
        /// Created in the constructor and set to null by Dispose; the two property setters,
        /// RendererCache and the selection callback use it without a null check, so they need a
        /// live editor.
        /// </summary>
        private ProfileEditorWinFormsControl _profileEditorWinFormsControl;
        public event EventHandler SelectedLayerPreviewChanged;
        public event EventHandler<ExpressionPopupButtonClickedEventArgs> ExpressionPopupButtonClicked;
        public event PropertyChangedEventHandler PropertyChanged;

        public Profile Profile
        {
            get { return (Profile)GetValue(ProfileProperty); }
            set
            {
                // SetValue already runs ProfilePropertyChanged, so the editor receives the same
                // profile twice; the setter also raises INotifyPropertyChanged for listeners that
                // don't use dependency properties.
                SetValue(ProfileProperty, value);
                _profileEditorWinFormsControl.Profile = value;
                NotifyPropertyChanged("Profile");
            }
        }

        /// <summary>
        /// Spans every WinForms editor in Instances and skips those without a profile. Distinct
        /// makes a profile open in two editors appear once, and the lazy query is re-evaluated on
        /// each enumeration.
        /// </summary>
        public static IEnumerable<Profile> CurrentlyLoadedProfiles
        {
            get
            {
                return ProfileEditorWinFormsControl.Instances
                    .Where(l => l.Profile != null)
                    .Select(l => l.Profile)
                    .Distinct();
            }
        }

        public IProfileEditorCompositionObject SelectedCompositionObject
        {
            get { return (IProfileEditorCompositionObject)GetValue(SelectedCompositionObjectProperty); }
            set
            {
                SetValue(SelectedCompositionObjectProperty, value);
                _profileEditorWinFormsControl.SelectedCompositionObject = value;
                NotifyPropertyChanged("SelectedCompositionObject");
            }
        }

        /// <summary>
        /// Null when no coordinate is available; only code in this assembly can set it.
        /// </summary>
        private Point? _currentMouseCoordinates;
        public Point? CurrentMouseCoordinates
        {
            get { return _currentMouseCoordinates; }
            internal set
            {
                _currentMouseCoordinates = value;
                NotifyPropertyChanged("CurrentMouseCoordinates");
            }
        }

        private Size _profileSize;
        public Size ProfileSize
        {
            get { return _profileSize; }
            internal set
            {
                _profileSize = value;
                NotifyPropertyChanged("ProfileSize");
            }
        }

        public RendererCache RendererCache
        {
            get { return _profileEditorWinFormsControl.RendererCache; }
        }

        public ProfileEditorControl()
        {
            InitializeComponent();

            // The panel, with AutoScroll on, wraps the editor and fills the Host.
            var panel = new System.Windows.Forms.Panel();
            panel.AutoScroll = true;
            panel.Dock = System.Windows.Forms.DockStyle.Fill;
            panel.Controls.Add(_profileEditorWinFormsControl = new ProfileEditorWinFormsControl(this)
            {
                Dock = System.Windows.Forms.DockStyle.Fill
            });
            // Re-raises preview changes with this control as the sender, discarding the editor's
            // event arguments.
            _profileEditorWinFormsControl.SelectedCompositionObjectPreviewChanged += (s, o) =>
            {
                var handler = SelectedLayerPreviewChanged;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            };

            Host.Child = panel;

            // TwoWay means a selection made inside the WinForms editor updates
            // SelectedCompositionObjectProperty, and a WPF-side change reaches the editor through
            // the same binding.
            var binding = new Binding();
            binding.Source = _profileEditorWinFormsControl;
            binding.Path = new PropertyPath("SelectedCompositionObject");
            binding.Mode = BindingMode.TwoWay;
            BindingOperations.SetBinding(this, SelectedCompositionObjectProperty, binding);

            // The null check covers IsEnabled changing after Dispose has cleared the editor.
            this.IsEnabledChanged += (s, e) =>
            {
                if (_profileEditorWinFormsControl != null)
                {
                    _profileEditorWinFormsControl.Enabled = IsEnabled;
                }
            };
        }

        /// <summary>
        /// Nothing happens without a subscriber; otherwise the handlers receive the editor's
        /// selected layer, and only then is the popup repositioned.
        /// </summary>
        internal void OnExpressionPopupButtonClicked()
        {
            var handler = ExpressionPopupButtonClicked;
            if (handler != null)
            {
                handler(this, new ExpressionPopupButtonClickedEventArgs(_profileEditorWinFormsControl.SelectedLayer));
                _profileEditorWinFormsControl.PositionTextLayerExpressionPopup(true);
            }
        }

        private static void ProfilePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var profile = args.NewValue as Profile;
            var control = ((ProfileEditorControl)sender)._profileEditorWinFormsControl;
            if (control != null)
            {
                control.Profile = profile;
            }
        }

        /// <summary>
        /// The comparison skips a reassignment when the change arrived from the editor through the
        /// binding, so the editor isn't told about a value it already holds.
        /// </summary>
        private static void SelectedCompositionObjectPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var compObject = args.NewValue as IProfileEditorCompositionObject;
            var editor = (ProfileEditorControl)sender;
            var control = editor._profileEditorWinFormsControl;
            if (control.SelectedCompositionObject != compObject)
            {
                control.SelectedCompositionObject = compObject;
            }
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// A second call returns early because the field is already null; the editor is disposed
        /// before the Host that contains it.
        /// </summary>
        public void Dispose()
        {
            if (_profileEditorWinFormsControl == null)
                return;
            _profileEditorWinFormsControl.Dispose();
            _profileEditorWinFormsControl = null;
            this.Host.Dispose();
        }
    }
}
