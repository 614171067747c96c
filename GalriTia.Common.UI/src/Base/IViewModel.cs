using System.Windows;
using System.ComponentModel;

namespace GalriTia.Common.UI.Base
{
    public interface IViewModel : INotifyPropertyChanged
    {
        object Model { get; set; }
        bool Initialized { get; set; }

        void Load(FrameworkElement element);
        void Unload(FrameworkElement element);
    }

    public interface IViewModel<T> : IViewModel
    {
        /// <summary>
        /// A typed Model that hides the untyped IViewModel.Model; implementations supply both.
        /// </summary>
        new T Model { get; set; }
    }
}
