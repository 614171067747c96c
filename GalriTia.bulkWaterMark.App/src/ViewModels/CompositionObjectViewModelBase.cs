/*
 * Base view model for composition objects of type T that exposes a preview image with change
 * notification.
 */
using System.Windows.Media.Imaging;
using GalriTia.GrfX.Framework.Composition.Interfaces;
using GalriTia.Common.Base;
using GalriTia.Common.UI.Base;

namespace GalriTia.bulkWaterMark.App.ViewModels
{
    public abstract class CompositionObjectViewModelBase<T> : ViewModelBase<T>, ICompositionObjectViewModel where T : IProfileEditorCompositionObject
    {
        private BitmapImage preview;
        public BitmapImage Preview
        {
            get { return preview; }
            // Raises PropertyChanged on every assignment, including when the value is unchanged.
            set
            {
                preview = value;
                OnNotifyPropertyChanged("Preview");
            }
        }
    }
}
