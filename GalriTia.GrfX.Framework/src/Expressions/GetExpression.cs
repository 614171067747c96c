/*
 * Reads a named variable, first from the variables context dictionary that SetExpression fills,
 * then from the profile's prompt variable values, returning null when neither has it.
 */
namespace GalriTia.GrfX.Framework.Expressions
{
    using System.Linq;

    [ExpressionParameter(Index = 1, Name = "Name", IsMandatory = true, Type = ExpressionParameterType.Text)]
    public class GetExpression : Expression<VariablesExpressionContext, object>
    {
        protected override object OnResolve()
        {
            string name = GetParameterValueAsString("Name");
            object value;

            // A value found here wins over a prompt variable of the same name.
            if (this.Context.Variables.TryGetValue(name, out value))
            {
                return value;
            }

            // alternatively the variable might be a prompt variable
            Composition.IProfile currentProfile = this.Context.Profile;
            // Names are compared with ==, which is exact and case-sensitive, and the first match
            // wins.
            Composition.PromptVariableValue promptVariable = currentProfile.PromptVariableValues.FirstOrDefault(p => p.Name == name);
            if (promptVariable != null)
            {
                return promptVariable.Value;
            }
            return null;
        }
    }
}
