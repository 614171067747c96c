/*
 * Describes an expression context as an entry in an AvalonEdit completion list. The constructors
 * fill the displayed values from the context and from the plug-in registered for the context's
 * type. When an entry is chosen, Complete writes its text into the editor document.
 */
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
  /// The public constructor shows the context's own name and description. Derived types can use the
  /// protected constructor to show other text under the same icon.
  /// </summary>
  public class ExpressionContextCompletionData : ICompletionData
  {
    public ExpressionContextCompletionData(ExpressionContext expressionContext)
      : this(expressionContext, expressionContext.Name, expressionContext.Description)
    {
    }

    /// <summary>
    /// An entry under the context's plug-in icon with the given name and description.
    /// </summary>
    protected ExpressionContextCompletionData(ExpressionContext expressionContext, string name, string description)
    {
      // Looks up the plug-in whose factory type is the context's runtime type and takes its icon
      // as the list image.
      Image = Singleton<PlugInHelper>.Instance
                                     .GetPlugInFromFactoryType(expressionContext.GetType())
                                     .IconImageSource;
      // Content (what the list shows) and Text (what gets inserted) are the same name.
      Content = Text = name;
      Description = description;
    }

    public void Complete(TextArea textArea, ISegment completionSegment, EventArgs insertionRequestEventArgs)
    {
      // Replaces the typed segment with the entry's name as it stands.
      textArea.Document.Replace(completionSegment, Text);
    }

    public object Content { get; private set; }
    public object Description { get; private set; }
    public ImageSource Image { get; private set; }
    /// <summary>
    /// Every entry has priority 0, so no entry is ranked above another.
    /// </summary>
    public double Priority { get { return 0; } }
    public string Text { get; private set; }
  }
}
