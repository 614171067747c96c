/*
 * Resolves to the file name of the batch image before the current one. It falls back to the
 * optional PlaceholderImagePath, which is null when not given, when there is no list, no current
 * image, or the current image is first.
 */
using System;
using System.Linq;
using GalriTia.Common.Localization;
using GalriTia.GrfX.Framework.Expressions;
using GalriTia.GrfX.Framework.Generators;

namespace GalriTia.bulkWaterMark.Core.Expressions.BatchListExpressions
{
    [ExpressionParameter(Index = 1, Name = "PlaceholderImagePath",Type = ExpressionParameterType.String, IsMandatory = false)]
    [LocalizedObject("Expressions.BatchList.PreviousImagePathExpression")]
    public class PreviousImagePathExpression : Expression<BatchListExpressionContext,string>
    {
        protected override string OnResolve()
        {
            var placeholderImagePath = HasParameterValue("PlaceholderImagePath")
                ? GetParameterValueAsString("PlaceholderImagePath")
                : null;

            if (Context.BatchImages == null || !Context.HasCurrentBatchImage)
            {
                return placeholderImagePath;
            }

            var currentImage =
                Context.BatchImages.Single(b => b.Filename == Context.CurrentBatchImage.Filename);

            var currentIndex = Array.IndexOf(Context.BatchImages, currentImage);
            // Example: with the current image at index 2, index 1's file name is returned; at
            // index 0, the placeholder is returned.
            if (currentIndex != 0)
            {
                return Context.BatchImages[currentIndex - 1].Filename;
            }

            return placeholderImagePath;
        }
    }
}
