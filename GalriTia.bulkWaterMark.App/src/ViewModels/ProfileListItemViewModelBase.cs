/*
 * A shared base for start-page list entries. It keeps the owning StartViewModel, localizes the
 * object when it is constructed, and exposes the wizard controller singleton. It routes Open and
 * Edit to the overridable OnOpen and OnEdit, which do nothing by default. Subclasses supply
 * Profile and call RequeryCommands so the start page re-evaluates its commands.
 */
using GalriTia.bulkWaterMark.Core.Composition;
using GalriTia.Common.Base;
using GalriTia.Common.Localization;

namespace GalriTia.bulkWaterMark.App.ViewModels
{
    public abstract class ProfileListItemViewModelBase : NotificationObject, IProfileListItemViewModel
    {
        private StartViewModel _startViewModel;

        protected ProfileListItemViewModelBase(StartViewModel parent)
        {
            _startViewModel = parent;
            // This runs before any derived constructor body, so subclass fields are still unset
            // while localization runs.
            Singleton<LocalizationHelper>.Instance.LocalizeObject(this);
        }

        #region Properties

        public abstract WatermarkProfile Profile { get; }

        [LocalizedProperty(LocalizationId = "")]
        public virtual string Title { get; protected set; }
        [LocalizedProperty(LocalizationId = "Description")]
        public virtual string Description { get; protected set; }

        public StartViewModel StartViewModel
        {
            get { return _startViewModel; }
        }

        public WizardController Controller
        {
            // The controller is looked up on each access and is not stored per item.
            get { return Singleton<WizardController>.Instance; }
        }

        #endregion

        public void Open()
        {
            OnOpen();
        }

        public void Edit()
        {
            OnEdit();
        }

        protected void RequeryCommands()
        {
            // This lets the start page re-evaluate its commands after an entry finishes loading or
            // redrawing.
            StartViewModel.RequeryCommands();
        }

        protected virtual void OnOpen()
        {           
        }

        protected virtual void OnEdit()
        {
        }
    }
}
