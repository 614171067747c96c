/*
 * Works out the output pixel size of a batch image from the profile's output settings: the
 * original size, a percentage of it, or fixed values.
 */
using System.Drawing;
using GalriTia.bulkWaterMark.Core.Composition;
using GalriTia.GrfX.Framework.Composition;
using GalriTia.GrfX.Framework.Generators;
using GalriTia.GrfX.Helpers;
using GalriTia.GrfX.Interfaces;

namespace GalriTia.bulkWaterMark.Core.Generators
{
    class GeneratorHelpers
    {
        public static Size GetBatchImageSize(WatermarkProfile profile, BatchImage batchImage)
        {
            if (profile.OutputSettings.SizeMode == OutputSizeMode.Original) return batchImage.OriginalSize;

            // In percent mode a 1920 px width at 50 gives 1920 / 100 * 50 = 960. In other modes
            // Width is taken as pixels.
            var width = profile.OutputSettings.SizeMode == OutputSizeMode.Percent
                            ? batchImage.OriginalSize.Width / 100f * profile.OutputSettings.Width
                            : profile.OutputSettings.Width;
            var height = profile.OutputSettings.SizeMode == OutputSizeMode.Percent
                             ? batchImage.OriginalSize.Height / 100f * profile.OutputSettings.Height
                             : profile.OutputSettings.Height;
            // The cast truncates, so 1001 px at 33 % gives 330.33 and then 330.
            return new Size((int) width, (int) height);
        }
    }
}
