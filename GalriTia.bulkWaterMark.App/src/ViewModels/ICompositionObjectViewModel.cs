/*
 * Contract for a composition object view model that raises property change notifications and holds
 * a settable bitmap preview.
 */
using System.ComponentModel;
using System.Windows.Media.Imaging;
using GalriTia.Common.UI.Base;

namespace GalriTia.bulkWaterMark.App.ViewModels
{
  public interface ICompositionObjectViewModel : IViewModel, INotifyPropertyChanged
  {
    BitmapImage Preview
    {
      get;
      set;
    }
  }
}
