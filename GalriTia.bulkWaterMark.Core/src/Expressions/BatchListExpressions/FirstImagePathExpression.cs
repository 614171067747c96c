/*
 * Resolves to the file name of the first image in the context's BatchImages, or null when that
 * list is null or empty, where First would throw.
 */
using System.Linq;
using GalriTia.Common.Localization;
using GalriTia.GrfX.Framework.Expressions;

namespace GalriTia.bulkWaterMark.Core.Expressions.BatchListExpressions
{
    [LocalizedObject("Expressions.BatchList.FirstImagePathExpression")]
    public class FirstImagePathExpression : Expression<BatchListExpressionContext,string>
    {
        protected override string OnResolve()
        {
            if (Context.BatchImages == null || !Context.BatchImages.Any())
            {
                return null;
            }

            return Context.BatchImages.First().Filename;
        }
    }
}
