/*
 * Preview window that builds a PreviewViewModel from a watermark profile and batch images, then
 * binds it once the window is first activated.
 */
using System;
using System.Collections.Generic;
using GalriTia.bulkWaterMark.App.Helpers;
using GalriTia.bulkWaterMark.App.ViewModels;
using GalriTia.bulkWaterMark.Core.Composition;
using GalriTia.Common.Base;
using GalriTia.Common.UI.Base;
using GalriTia.GrfX.Framework.Generators;

namespace GalriTia.bulkWaterMark.App.Windows
{
    [WindowSettings(Id = "Preview")]
    public partial class PreviewWindow : WindowBase
    {
        private readonly PreviewViewModel _previewViewModel;

        public PreviewWindow(WatermarkProfile profile, BatchImage batchImage)
            : this()
        {
            // A single image is wrapped in a selected view model so that the preview shows it.
            _previewViewModel = new PreviewViewModel(PreviewView, profile, new List<BatchImageViewModel> { new BatchImageViewModel(batchImage) { IsSelected = true } });
        }

        public PreviewWindow(WatermarkProfile profile, IEnumerable<BatchImageViewModel> batchImageViewModels)
            : this()
        {
            _previewViewModel = new PreviewViewModel(PreviewView, profile, batchImageViewModels);
        }

        /// <summary>
        /// Both public constructors chain here, so PreviewView exists before the view model
        /// receives it.
        /// </summary>
        protected PreviewWindow()
        {
            InitializeComponent();
            Singleton<HelpWindowHelper>.Instance.Register(this, "HELP_PREVIEW_PAGE");
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            // Assigning only when the context is empty keeps later activations from replacing it.
            if (DataContext == null)
                DataContext = _previewViewModel;
        }
    }
}
