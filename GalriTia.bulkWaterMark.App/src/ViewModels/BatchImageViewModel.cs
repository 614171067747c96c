using GalriTia.Common.Base;
using GalriTia.GrfX.Framework.Generators;

namespace GalriTia.bulkWaterMark.App.ViewModels
{
    /// <summary>
    /// One image of the batch list; the list's selection, loading and error state live here.
    /// </summary>
    public class BatchImageViewModel : NotificationObject
    {
        private bool _isSelected;
        private bool _isLoading;
        private bool _hasError;
        private BatchImageResultType _result;
        private string _resultMessage;

        public BatchImageViewModel(BatchImage batchImage)
        {
            BatchImage = batchImage;
        }

        public BatchImage BatchImage { get; private set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnNotifyPropertyChanged("IsSelected");
            }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                OnNotifyPropertyChanged("IsLoading");
            }
        }

        public bool HasError
        {
            get { return _hasError; }
            set
            {
                _hasError = value;
                OnNotifyPropertyChanged("HasError");
            }
        }

        /// <summary>
        /// The outcome of the last watermarking run for this image, with its message.
        /// </summary>
        public BatchImageResultType Result
        {
            get { return _result; }
            set
            {
                _result = value;
                OnNotifyPropertyChanged("Result");
            }
        }

        public string ResultMessage
        {
            get { return _resultMessage; }
            set
            {
                _resultMessage = value;
                OnNotifyPropertyChanged("ResultMessage");
            }
        }
    }
}
