/*
 * Returns the double constant pi and takes no parameters.
 */
namespace GalriTia.GrfX.Framework.Expressions
{
    public class PiExpression : Expression<MathExpressionContext, double>
    {
        protected override double OnResolve()
        {
            return System.Math.PI;
        }
    }
}
