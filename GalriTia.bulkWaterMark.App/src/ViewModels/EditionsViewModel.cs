using System.Collections.Generic;
using System.Linq;
using GalriTia.Common.Base;
using GalriTia.Common.Localization;
using GalriTia.Common.UI.Base;

namespace GalriTia.bulkWaterMark.App.ViewModels
{
    /// <summary>
    /// Base of the pages that compare the editions: Pro, and Free when the page offers it. Each
    /// edition lists every feature, marked as included or not.
    /// </summary>
    public abstract class EditionsViewModel : WizardViewModel
    {
        /// <summary>
        /// The feature ids (bulkWaterMarkApp localization "Editions.Feature.*"); the first is in
        /// both editions, the others only in Pro.
        /// </summary>
        private static readonly string[] FeatureIds =
            {
                "Watermark", "LayerGroups", "AdvancedPositionModes", "ImageFX", "Gradients", "ProportionalLayersAndPlaceholders", "CommandLine"
            };

        protected EditionsViewModel(bool includeFreeEdition)
        {
            var editions = new List<EditionViewModel>();
            if (includeFreeEdition)
                editions.Add(new EditionViewModel { Name = EditionViewModel.Free, Features = CreateFeatures(1) });
            editions.Add(new EditionViewModel { Name = EditionViewModel.Pro, IsFeatured = true, Features = CreateFeatures(FeatureIds.Length) });
            Editions = editions;
            EnterLicenseKeyCommand = new RelayCommand(ExecuteEnterLicenseKeyCommand);
        }

        public IEnumerable<EditionViewModel> Editions { get; private set; }

        /// <summary>
        /// Opens the licence page of the settings.
        /// </summary>
        public IRelayCommand EnterLicenseKeyCommand { get; private set; }

        private static List<EditionFeatureViewModel> CreateFeatures(int includedCount)
        {
            return FeatureIds.Select((id, i) => new EditionFeatureViewModel
                {
                    Description = Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkApp", "Editions.Feature." + id),
                    IconSource = i < includedCount ? "FeatureIncluded.png" : "FeatureNotIncluded.png"
                }).ToList();
        }

        private void ExecuteEnterLicenseKeyCommand()
        {
            Controller.ShowViewModel<SettingsViewModel>();
            ((SettingsViewModel)Controller.CurrentViewModel).CurrentPageIndex = (int)SettingsPage.License;
        }
    }
}
