using System;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using GalriTia.Common.Base;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.Expressions;

namespace GalriTia.bulkWaterMark.App.Expressions
{
  /// <summary>
  /// Completion entry for one expression of a context, showing the context's plug-in icon and the
  /// expression's name and description.
  /// </summary>
  public class ExpressionCompletionData : ICompletionData
  {
    public ExpressionCompletionData(IExpression expression)
    {
      Expression = expression;
      Image = Singleton<PlugInHelper>.Instance
                                     .GetPlugInFromFactoryType(expression.Context.GetType())
                                     .IconImageSource;
      Content = Text = expression.Name;
      Description = expression.Description;
    }

    public void Complete(TextArea textArea, ISegment completionSegment, EventArgs insertionRequestEventArgs)
    {
      // Replaces the typed segment with the expression name as it stands.
      textArea.Document.Replace(completionSegment, Text);
    }

    public IExpression Expression { get; private set; }
    public object Content { get; private set; }
    public object Description { get; private set; }
    public ImageSource Image { get; private set; }
    public double Priority { get { return 0; } }
    public string Text { get; private set; }
  }
}
