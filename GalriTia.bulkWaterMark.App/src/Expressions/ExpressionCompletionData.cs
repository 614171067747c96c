using GalriTia.GrfX.Framework.Expressions;

namespace GalriTia.bulkWaterMark.App.Expressions
{
  /// <summary>
  /// Completion entry for one expression of a context, showing the context's plug-in icon and the
  /// expression's name and description.
  /// </summary>
  public class ExpressionCompletionData : ExpressionContextCompletionData
  {
    public ExpressionCompletionData(IExpression expression)
      : base(expression.Context, expression.Name, expression.Description)
    {
      Expression = expression;
    }

    public IExpression Expression { get; private set; }
  }
}
