/*
 * Typed IExpression. Its new members hide Context and Resolve, and out variance lets both type
 * arguments widen.
 */
using System.Collections.Generic;

namespace GalriTia.GrfX.Framework.Expressions
{
    public interface IExpression<out TContext, out TOutput> : IExpression where TContext : ExpressionContext
    {
        new TContext Context { get; }

        new TOutput Resolve(IEnumerable<string> parameters);
    }
}
