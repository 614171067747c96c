/*
 * Replaces a prompt variable reference with its value from the current profile when the profile
 * has ResolvePromptVariables set. Otherwise, or when no value has that exact case-sensitive name,
 * it returns the reference text itself.
 */
namespace GalriTia.GrfX.Framework.Expressions
{
    using System.Linq;

    [ExpressionParameter(Index = 1, Name = "VariableName", IsMandatory = true, Type = ExpressionParameterType.Text)]
    public class PromptVariablesExpression : Expression<CommonExpressionContext, string>
    {
        protected override string OnResolve()
        {
            string variableName = this.GetParameterValueAsString("VariableName");
            
            Composition.IProfile currentProfile = this.Context.Profile;

            if (currentProfile.ResolvePromptVariables)
            {
                Composition.PromptVariableValue promptVariable = currentProfile.PromptVariableValues.FirstOrDefault(p => p.Name == variableName);
                if (promptVariable != null)
                {
                    return promptVariable.Value;
                }

                // The doubled braces are escapes in string.Format, so name Foo produces the
                // literal text {Common.PromptVariables(Foo)}.
                return string.Format("{{Common.PromptVariables({0})}}", variableName);
            }
            else
            {
                return string.Format("{{Common.PromptVariables({0})}}", variableName);
            }
        }
    }
}
