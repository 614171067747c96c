using System.Collections.Generic;
using System.Linq;

namespace GalriTia.bulkWaterMark.App.ViewModels
{
    /// <summary>
    /// Base of the pages that compare the editions: Pro, and Free when the page offers it.
    /// </summary>
    public abstract class EditionsViewModel : WizardViewModel
    {
        protected EditionsViewModel(bool includeFreeEdition)
        {
            var editions = new List<EditionViewModel>();
            if (includeFreeEdition)
                editions.Add(new EditionViewModel { Name = EditionViewModel.Free, Features = Enumerable.Empty<EditionFeatureViewModel>() });
            editions.Add(new EditionViewModel { Name = EditionViewModel.Pro, IsFeatured = true, Features = Enumerable.Empty<EditionFeatureViewModel>() });
            Editions = editions;
        }

        public IEnumerable<EditionViewModel> Editions { get; private set; }
    }
}
