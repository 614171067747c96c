/*
 * Adds no members; it is the context type used by the batch-list image path expressions.
 */
using GalriTia.Common.Localization;
using GalriTia.GrfX.Framework.Expressions;
using GalriTia.GrfX.Framework.Generators;
using GalriTia.GrfX.Framework.IO;

namespace GalriTia.bulkWaterMark.Core.Expressions.BatchListExpressions
{
    [LocalizedObject("Expressions.BatchList")]
    public class BatchListExpressionContext : ExpressionContext
    {
    }
}
