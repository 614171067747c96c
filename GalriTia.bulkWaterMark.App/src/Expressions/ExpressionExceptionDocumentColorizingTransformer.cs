/*
 * Marks one span of the expression text in bold OrangeRed, such as the place where an expression
 * error was found. Callers set StartIndex and Length as document offsets, and AvalonEdit then
 * calls ColorizeLine for each visible line, which clips the span to that line.
 */
using System.Windows;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Rendering;

namespace GalriTia.bulkWaterMark.App.Expressions
{
  public class ExpressionExceptionDocumentColorizingTransformer : DocumentColorizingTransformer
  {
    /// <summary>
    /// Document offset where the marked span begins; Length counts characters from there.
    /// </summary>
    public int StartIndex { get; set; }
    public int Length { get; set; }

    protected override void ColorizeLine(ICSharpCode.AvalonEdit.Document.DocumentLine line)
    {
      // Empty lines have nothing to colour.
      if (line.Length == 0)
        return;

      int lineStart = line.Offset;
      int lineEnd = line.EndOffset;

      int spanStart = StartIndex;
      int spanEnd = spanStart + Length;

      // The span ends before this line starts, so nothing on this line is marked.
      if (spanEnd < lineStart)
        return;
      
      if (lineEnd < spanStart)
        return;

      // Clips the span to the line. Example: a line covers offsets 10 to 20, StartIndex is 15 and
      // Length is 10, so spanEnd is 25 and offsets 15 to 20 are marked.
      int start = (lineStart < spanStart) ? spanStart : lineStart;
      int end = (spanEnd > lineEnd) ? lineEnd : spanEnd;

      ChangeLinePart(start, end, e =>
        {
          Typeface tf = e.TextRunProperties.Typeface;
          e.TextRunProperties.SetTypeface(new Typeface(tf.FontFamily, tf.Style, FontWeights.Bold, tf.Stretch));
          e.TextRunProperties.SetForegroundBrush(Brushes.OrangeRed);
        });
    }
  }
}
