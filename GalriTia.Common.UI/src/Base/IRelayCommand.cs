using System.Windows.Input;

namespace GalriTia.Common.UI.Base
{
    /// <summary>
    /// Lets callers raise CanExecuteChanged again when the command's conditions change.
    /// </summary>
    public interface IRelayCommand : ICommand
    {
        void RaiseCanExecuteChanged();
    }
}
