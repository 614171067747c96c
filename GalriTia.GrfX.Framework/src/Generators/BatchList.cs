/*
 * Observable list of batch images with a forward cursor. MoveToStart exposes the first item but
 * sets the index to -1, and each Read then advances one item until it returns false past the end.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace GalriTia.GrfX.Framework.Generators
{
    public class BatchList : ObservableCollection<BatchImage>
    {
        public BatchImage CurrentBatchImage
        {
            get; private set;
        }
        public int CurrentBatchImageIndex
        {
            get; private set;
        }
        internal void MoveToStart()
        {
            CurrentBatchImage = this.FirstOrDefault();
            CurrentBatchImageIndex = -1;
        }
        internal bool Read()
        {
            var newIndex = CurrentBatchImageIndex + 1;
            if (newIndex >= Count)
                return false;
            CurrentBatchImage = this[newIndex];
            CurrentBatchImageIndex = newIndex;
            return true;
        }
    }
}
