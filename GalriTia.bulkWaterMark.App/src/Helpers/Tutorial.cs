/*
 * Describes a tutorial as an ordered list of steps and fills in default identifiers for those
 * steps. The constructor copies the given steps and numbers them only when none has an Id or
 * DescriptionId. AddStep appends a step and the Add*Param methods then attach description
 * formatting parameters to the most recent step. Each builder method returns the same instance, so
 * calls can be chained in step order.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GalriTia.bulkWaterMark.App.ViewModels;
using GalriTia.GrfX.Helpers;

namespace GalriTia.bulkWaterMark.App.Helpers
{
    public class Tutorial
    {
        public Tutorial(string id, IEnumerable<TutorialStep> steps)
        {
            Id = id;
            // The input sequence is copied, so later AddStep calls change this list and never the
            // caller's collection.
            var stepList = new List<TutorialStep>(steps);

            // Set the default Ids on the steps
            if (stepList.All(s => string.IsNullOrEmpty(s.Id)))
            {
                for (int i = 0; i < stepList.Count; i++)
                {
                    stepList[i].Id = (i + 1).ToString(CultureInfo.InvariantCulture);
                }
            }

            // Set the default DescriptionIds on the steps
            if (stepList.All(s => string.IsNullOrEmpty(s.DescriptionId)))
            {
                for (int i = 0; i < stepList.Count; i++)
                {
                    stepList[i].DescriptionId = string.Format("{0}.Step{1}", Id, (i + 1).ToString(CultureInfo.InvariantCulture));
                }
            }

            Steps = stepList;
        }

        public string Id { get; private set; }
        public IList<TutorialStep> Steps { get; private set; }

        public Tutorial AddStep(System.Predicate<TutorialContext> step)
        {
            // Passes null as the required feature.
            return AddStep(step, null);
        }

        public Tutorial AddStep(System.Predicate<TutorialContext> step, GrfXLicenseFeatures requiredFeature)
        {
            var tutorialStep = new TutorialStep
            {
                Step = step,
                RequiresFeature = requiredFeature
            };
            
            Steps.Add(tutorialStep);

            // If the Id on the step isn't set, set the default value
            if (string.IsNullOrEmpty(tutorialStep.Id))
            {
                // Steps.Count is read after Add, so the new step's number is its 1-based position:
                // a fourth step gets "4".
                tutorialStep.Id = Steps.Count.ToString(CultureInfo.InvariantCulture);
            }

            // If the id for the description translation isn't set, set the default value
            if (string.IsNullOrEmpty(tutorialStep.DescriptionId))
            {
                tutorialStep.DescriptionId = string.Format("{0}.Step{1}", Id, Steps.Count.ToString(CultureInfo.InvariantCulture));
            }

            return this;
        }

        public Tutorial AddLinkParam(string pageResourceId, string descriptionId)
        {
            // Attaches to the last step added, so at least one step must exist first; Last()
            // throws InvalidOperationException on an empty list.
            Steps.Last().DescriptionFormatParams.Add(new HtmlFormatParameter
            {
                PageResourceId = pageResourceId,
                DescriptionId = descriptionId
            });

            return this;
        }

        public Tutorial AddSpotlightParam(string spotlightId, string descriptionId)
        {
            Steps.Last().DescriptionFormatParams.Add(new HtmlFormatParameter
            {
                SpotlightId = spotlightId,
                DescriptionId = descriptionId
            });

            return this;
        }

        public Tutorial AddImageParam(string imageResourceId)
        {
            Steps.Last().DescriptionFormatParams.Add(new HtmlFormatParameter
            {
                ImageResourceId = imageResourceId
            });

            return this;
        }
    }
}
