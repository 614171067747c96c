using GalriTia.Common.Base;

namespace GalriTia.bulkWaterMark.App.ViewModels
{
    /// <summary>
    /// The progress of a watermarking run: how many images are done of how many, and the last one.
    /// </summary>
    public class ProgressViewModel : NotificationObject
    {
        private int _done;
        private string _filename;

        public ProgressViewModel(int count)
        {
            Count = count;
        }

        public int Count { get; private set; }

        public int Done
        {
            get { return _done; }
            set
            {
                _done = value;
                OnNotifyPropertyChanged("Done");
            }
        }

        public string Filename
        {
            get { return _filename; }
            set
            {
                _filename = value;
                OnNotifyPropertyChanged("Filename");
            }
        }
    }
}
