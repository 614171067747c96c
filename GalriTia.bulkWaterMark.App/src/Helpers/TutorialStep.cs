/*
 * Holds the data for one tutorial step: its Id, a predicate over TutorialContext, a required
 * license feature, a description key and formatting parameters.
 */
using System.Collections.Generic;
using GalriTia.bulkWaterMark.App.ViewModels;
using GalriTia.GrfX.Helpers;

namespace GalriTia.bulkWaterMark.App.Helpers
{
    public class TutorialStep
    {
        public TutorialStep()
        {
            // Created here so the list is never null and parameters can be added right away.
            DescriptionFormatParams = new List<HtmlFormatParameter>();
        }

        public string Id { get; set; }
        public System.Predicate<TutorialContext> Step { get; set; }
        public GrfXLicenseFeatures RequiresFeature { get; set; }
        public string DescriptionId { get; set; }

        public IList<HtmlFormatParameter> DescriptionFormatParams { get; private set; }
    }
}
