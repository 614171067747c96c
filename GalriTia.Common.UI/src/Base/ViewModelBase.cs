using System.Windows;
using GalriTia.Common.Base;

namespace GalriTia.Common.UI.Base
{
    /// <summary>
    /// Base of the view models: change notification, the model, and Load/Unload, which
    /// ViewModelBehavior calls as the view is loaded and unloaded.
    /// </summary>
    public abstract class ViewModelBase : NotificationObject, IViewModel
    {
        #region Fields

        private object _model;

        #endregion

        #region Properties

        public object Model
        {
            get { return _model; }
            set
            {
                _model = value;
                OnNotifyPropertyChanged("Model");
            }
        }

        public bool Initialized { get; set; }

        #endregion

        #region Methods

        public void Load(FrameworkElement element)
        {
            OnLoad(element);
        }

        public void Unload(FrameworkElement element)
        {
            OnUnload(element);
        }

        protected virtual void OnLoad(FrameworkElement element)
        {
        }

        protected virtual void OnUnload(FrameworkElement element)
        {
        }

        #endregion
    }

    /// <summary>
    /// A view model with a typed Model; the untyped Model of the base holds the same object.
    /// </summary>
    public abstract class ViewModelBase<T> : ViewModelBase, IViewModel<T>
    {
        public new T Model
        {
            get { return (T)base.Model; }
            set { base.Model = value; }
        }
    }
}
