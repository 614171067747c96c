/*
 * Resolves to the file name of the batch image at the mandatory Index parameter, counted from
 * zero, or null when the list is null or empty.
 */
using System.Linq;
using GalriTia.Common.Localization;
using GalriTia.GrfX.Framework.Expressions;

namespace GalriTia.bulkWaterMark.Core.Expressions.BatchListExpressions
{
    [ExpressionParameter(Index = 1, Name = "Index", Type = ExpressionParameterType.Integer, IsMandatory = true)]
    [LocalizedObject("Expressions.BatchList.GetImagePathByIndexExpression")]
    public class GetImagePathByIndexExpression : Expression<BatchListExpressionContext,string>
    {
        protected override string OnResolve()
        {
            if (Context.BatchImages == null || !Context.BatchImages.Any())
            {
                return null;
            }

            var imageIndex = GetParameterValueAsInteger("Index");
            // ElementAtOrDefault gives null instead of throwing for a negative or too-large index;
            // for example, Index 5 in a three-image batch returns null.
            var image = Context.BatchImages.ElementAtOrDefault(imageIndex);

            if (image == null)
            {
                return null;
            }

            return image.Filename;
        }
    }
}
