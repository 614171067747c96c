/*
 * Registers two guided tutorials on the shared TutorialHelper instance. Each tutorial is a chain
 * of steps, and each step's predicate receives a context c and checks the current window, the
 * current wizard page or the loaded profile. Spotlight params pair a UI element name with a text
 * id, and image params add named images to a step. Several ApplyProfile predicates read the first
 * layer group's watermark settings through a private extension that casts the group's Settings.
 */
using System.Linq;
using GalriTia.bulkWaterMark.App.Helpers;
using GalriTia.bulkWaterMark.App.ViewModels;
using GalriTia.Common.Base;
using GalriTia.bulkWaterMark.Core.Composition;
using GalriTia.bulkWaterMark.Core.Licensing;
using GalriTia.GrfX.Framework.Composition;

namespace GalriTia.bulkWaterMark.App.Tutorials
{
    /// <summary>
    /// The class must stay static and non-generic because it declares the GetWatermarkSettings
    /// extension method.
    /// </summary>
    public static class Tutorials
    {
        /// <summary>
        /// Registers the built-in tutorials. Steps are numbered by position, so reordering them
        /// changes their ids and description ids such as "Tutorials.ApplyProfile.Step3".
        /// </summary>
        public static void CreateTutorials()
        {
            // Every step after the first checks Profile for null before reading Layers. The third
            // step compares Text with ==, which is an exact, case-sensitive match, so "tutorial"
            // does not complete it. The fourth step needs a size strictly above 12 and bold on the
            // same layer, so a bold layer at 12.0 fails and one at 12.5 passes.
            Singleton<TutorialHelper>.Instance.AddTutorial("Tutorials.CreateNewProfile")
                .AddStep(c => c.CurrentWindow is Windows.EditorWindow)
                    .AddSpotlightParam("NewProfile", "Start.NewProfile")
                    .AddSpotlightParam("OpenRecentProfile", "Start.RecentProfiles")
                .AddStep(c => c.CurrentWindow is Windows.EditorWindow 
                              && c.Profile != null
                              && c.Profile.Layers.OfType<TextLayer>().Any(l => l.LayerState == LayerState.Visible))
                    .AddSpotlightParam("AddTextLayer", "Tutorials.CreateNewProfile.Step2.AddTextLayer")
                    .AddSpotlightParam("Canvas", "Tutorials.CreateNewProfile.Step2.Canvas")
                .AddStep(c => c.CurrentWindow is Windows.EditorWindow 
                              && c.Profile != null
                              && c.Profile.Layers.OfType<TextLayer>().Any(l => l.Text == "Tutorial"))
                .AddStep(c => c.CurrentWindow is Windows.EditorWindow 
                              && c.Profile != null
                              && c.Profile.Layers.OfType<TextLayer>().Any(l => l.FontSize > 12.0f && l.FontBold))
                    .AddSpotlightParam("FontBold", "Tutorials.CreateNewProfile.Step4.FontBold")
                    .AddSpotlightParam("FontSize", "Tutorials.CreateNewProfile.Step4.FontSize");

            // Steps three to five call First() on LayerGroups, which throws if the profile has no
            // groups; the Profile null check runs first and short-circuits. Only step four passes
            // a license feature as a second argument. The angle step accepts any angle other than
            // exactly 0. Two steps reuse the spotlight name "NextStep" with different text ids.
            // The last step completes once the wizard controller is no longer visible.
            Singleton<TutorialHelper>.Instance.AddTutorial("Tutorials.ApplyProfile")
                .AddStep(c => c.IsInWizardViewModelOfType<BatchListViewModel>())
                    .AddSpotlightParam("OpenProfile", "Start.OpenProfile")
                    .AddSpotlightParam("OpenRecentProfile", "Start.RecentProfiles")
                .AddStep(c => c.IsInWizardViewModelOfType<BatchListViewModel>() 
                              && Singleton<WizardController>.Instance.BatchImages.Any())
                    .AddSpotlightParam("BatchListButtons", "Tutorials.ApplyProfile.Step2.Buttons")
                    .AddSpotlightParam("BatchList", "Tutorials.ApplyProfile.Step2.BatchList")
                    .AddImageParam("IMAGE_PLUS_IMAGE")
                    .AddImageParam("FOLDER_PLUS_IMAGE")
                .AddStep(c => c.Profile != null
                              && c.Profile.LayerGroups.First().GetWatermarkSettings().BottomRight)
                    .AddSpotlightParam("WatermarkPositionBottomRight", "Tutorials.ApplyProfile.Step3.BottomRight")
                .AddStep(c => c.Profile != null 
                              && c.Profile.LayerGroups.First().GetWatermarkSettings().Mode == WatermarkPositionMode.Tile,
                         LicenseFeatures.AdvancedPositionModes)
                    .AddSpotlightParam("WatermarkPositionModeSelector", "Tutorials.ApplyProfile.Step4.TileMode")
                .AddStep(c => c.Profile != null 
                              && c.Profile.LayerGroups.First().GetWatermarkSettings().Angle != 0)
                    .AddSpotlightParam("LayerGroupAngleSelector", "Tutorials.ApplyProfile.Step5.AngleSelector")
                .AddStep(c => c.Profile != null
                              && c.IsInWizardViewModelOfType<OutputSettingsViewModel>())
                    .AddSpotlightParam("NextStep", "Tutorials.Step")
                .AddStep(c => c.Profile != null
                              && c.Profile.OutputSettings.FileMode == OutputFileMode.NewFolder
                              && !string.IsNullOrEmpty(c.Profile.OutputSettings.OutputPath))
                    .AddSpotlightParam("OutputFileModeNewFolder", "Tutorials.ApplyProfile.Step7.NewFolder")
                    .AddSpotlightParam("BrowseForOutputFolder", "Tutorials.ApplyProfile.Step7.FolderBrowser")
                .AddStep(c => c.Profile != null && !c.CurrentWizardViewModel.Controller.IsVisible)
                    .AddSpotlightParam("NextStep", "Tutorials.ApplyProfile.Step8.Waterdrop");
        }

        /// <summary>
        /// The cast throws if a group's Settings is not a WatermarkSettings.
        /// </summary>
        private static WatermarkSettings GetWatermarkSettings(this LayerGroup layerGroup)
        {
            // Only the ApplyProfile predicates call this, and each one reads the first group after
            // checking that Profile is not null.
            return (WatermarkSettings) layerGroup.Settings;
        }
    }
}
