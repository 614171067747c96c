/*
 * Stores a value under a name in the variables context dictionary, adding or overwriting the
 * entry, and returns null.
 */
namespace GalriTia.GrfX.Framework.Expressions
{
    [ExpressionParameter(Index = 1, Name = "Name", IsMandatory = true, Type = ExpressionParameterType.Text)]
    [ExpressionParameter(Index = 2, Name = "Value", IsMandatory = true, Type = ExpressionParameterType.Text)]
    public class SetExpression : Expression<VariablesExpressionContext, object>
    {
        protected override object OnResolve()
        {
            string name = GetParameterValueAsString("Name");
            // The value is taken from ParameterValues rather than the string accessor, so
            // GetExpression later returns the same object that was stored.
            object value = ParameterValues["Value"];

            if (this.Context.Variables.ContainsKey(name))
            {
                this.Context.Variables[name] = value;
            }
            else
            {
                this.Context.Variables.Add(name, value);
            }

            return null;
        }
    }
}
