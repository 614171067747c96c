/*
 * Keeps a negative top margin, raised through property-change notification, that lifts a drop a
 * set fall height above its resting place. With no fall height set, the margin follows the
 * control's own rendered height.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace GalriTia.bulkWaterMark.App.Views
{
    public partial class AnimatedIcon : UserControl, INotifyPropertyChanged
    {
        public AnimatedIcon()
        {
            InitializeComponent();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private double? _dropFallHeight;

        public double? DropFallHeight
        {
            // The value is read back from the margin, so it is defined even when unset: a 40-high
            // control with no fall height reports 40.
            get { return -DropTopMargin.Top; }
            set
            {
                _dropFallHeight = value;
                // Assigning null falls back to the current ActualHeight and leaves the field null,
                // so later resizes take over again.
                DropTopMargin = new Thickness(0, -(value ?? ActualHeight), 0, 0);
            }
        }

        private Thickness _dropTopMargin;

        public Thickness DropTopMargin
        {
            get { return _dropTopMargin; }
            private set { _dropTopMargin = value; OnNotifyPropertyChanged("DropTopMargin"); }
        }

        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            base.OnRenderSizeChanged(sizeInfo);

            // An explicit fall height takes precedence over the new rendered size.
            if (_dropFallHeight == null)
                DropTopMargin = new Thickness(0, -sizeInfo.NewSize.Height, 0, 0);
        }

        private void OnNotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
