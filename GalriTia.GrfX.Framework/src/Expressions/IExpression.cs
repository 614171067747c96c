/*
 * Contract for a named expression with a description, usage text and parameter attributes.
 * InitializeExpression takes an ExpressionContext, and Resolve turns string parameters into an
 * untyped object.
 */
using System.Collections.Generic;
using GalriTia.GrfX.Framework.Composition;

namespace GalriTia.GrfX.Framework.Expressions
{
    public interface IExpression
    {
        ExpressionContext Context { get; }

        string Name { get; }

        string Description { get; }

        string Usage { get; }

        bool HasParameters { get; }

        void InitializeExpression(ExpressionContext context);

        object Resolve(IEnumerable<string> parameters);

        IEnumerable<ExpressionParameterAttribute> ParameterAttributes { get; }
    }
}
