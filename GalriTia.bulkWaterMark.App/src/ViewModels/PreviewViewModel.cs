using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using GalriTia.bulkWaterMark.App.Views;
using GalriTia.bulkWaterMark.Core.Composition;
using GalriTia.bulkWaterMark.Core.Generators;
using GalriTia.Common.Base;
using GalriTia.Common.Extensions;
using GalriTia.Common.Threading;
using GalriTia.Common.UI.Base;

namespace GalriTia.bulkWaterMark.App.ViewModels
{
    /// <summary>
    /// Renders the first selected batch image with the profile into the preview view.
    /// </summary>
    public class PreviewViewModel : ViewModelBase
    {
        public PreviewViewModel(PreviewView view, WatermarkProfile profile, IEnumerable<BatchImageViewModel> batchImages)
        {
            BatchImageViewModel selected = batchImages.FirstOrDefault(b => b.IsSelected);
            if (selected == null)
                return;

            var generator = new ImageGenerator(profile) { IsPreview = true };
            ThreadingHelper.Invoke(
                () =>
                {
                    using (System.Drawing.Bitmap image = generator.RenderSingleImage(selected.BatchImage, InterpolationMode.HighQualityBicubic, true))
                        return image.ToBitmapImage();
                },
                image => view.PreviewImageViewerControl.Source = image,
                ex => Singleton<Logger>.Instance.Error("Error while rendering the preview.", ex));
        }
    }
}
