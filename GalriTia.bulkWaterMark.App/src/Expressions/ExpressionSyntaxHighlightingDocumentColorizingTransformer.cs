/*
 * Colours the placeholder parts of an expression blue. It tracks brace and parenthesis depth while
 * scanning the document text from its start to the end of the line being drawn. A marked span
 * starts at "{" or at a closing ")" and ends at "(" or "}". The parameter text between "(" and ")"
 * therefore stays uncoloured.
 */
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Rendering;

namespace GalriTia.bulkWaterMark.App.Expressions
{
  public class ExpressionSyntaxHighlightingDocumentColorizingTransformer : DocumentColorizingTransformer
  {
    protected override void ColorizeLine(ICSharpCode.AvalonEdit.Document.DocumentLine line)
    {
      int openBrackets = 0;
      int openParameterBrackets = 0;
      // Scans the whole document text from offset 0, so the depth counts are right even when an
      // expression began on an earlier line.
      string expressionString = CurrentContext.Document.Text;

      int? startIndex = null;
      int? endIndex = null;

      int lineEndOffset = line.Offset + line.Length;

      for (int i = 0; i < lineEndOffset; i++)
      {
        // A doubled bracket counts as a literal character. Skipping the second character of the
        // pair keeps it from being read as a new bracket.
        if (IsEscapedBracket(expressionString, i, openBrackets, openParameterBrackets))
        {
          i++;
          continue;
        }

        // Example with "a {x(1)} b": "{" at 2 opens a span, and "(" at 4 closes it, so offsets 2
        // to 4 ("{x(") turn blue. ")" at 6 opens a new span and "}" at 7 closes it, so offsets 6
        // to 7 turn blue and "1" stays black.
        if (expressionString[i] == '{')
        {
          openBrackets++;
          startIndex = i;
          endIndex = null;
        }
        if (expressionString[i] == '}' && openBrackets != 0)
        {
          openBrackets--;
          endIndex = i;
        }
        if (expressionString[i] == '(' && openBrackets != 0)
        {
          openParameterBrackets++;
          endIndex = i;
        }
        if (expressionString[i] == ')' && openBrackets != 0 && openParameterBrackets != 0)
        {
          openParameterBrackets--;
          startIndex = i;
          endIndex = null;
        }

        // If braces are still open at the last character of the document, the span is closed
        // there, so an unfinished expression is coloured to the end.
        if (i == expressionString.Length - 1 && openBrackets > 0)
          endIndex = i;

        if (!startIndex.HasValue || !endIndex.HasValue) continue;

        // ChangeLinePart only takes offsets inside the current line. A span that began on an
        // earlier line is dropped, not coloured.
        if (line.Offset > startIndex)
        {
          startIndex = null;
          endIndex = null;
        }
        else
        {
          ChangeLinePart(startIndex.Value, endIndex.Value + 1, e =>
            {
              Typeface tf = e.TextRunProperties.Typeface;
              e.TextRunProperties.SetTypeface(new Typeface(tf.FontFamily, tf.Style, tf.Weight, tf.Stretch));
              e.TextRunProperties.SetForegroundBrush(Brushes.Blue);
            });

          startIndex = null;
          endIndex = null;
        }
      }
    }

    /// <summary>
    /// Reports whether the character at index begins a doubled pair. Doubled "{" and "}" count
    /// anywhere. Doubled "(" and ")" count only inside an open brace that already has an open
    /// parameter parenthesis.
    /// </summary>
    private bool IsEscapedBracket(string expressionString, int index, int openBrackets, int openParameterBrackets)
    {
      if (expressionString[index] == '{' && index + 1 < expressionString.Length && expressionString[index + 1] == '{')
      {
        return true;
      }
      if (expressionString[index] == '}' && index + 1 < expressionString.Length && expressionString[index + 1] == '}')
      {
        return true;
      }
      if (expressionString[index] == '(' && openBrackets > 0 && openParameterBrackets > 0 && index + 1 < expressionString.Length && expressionString[index + 1] == '(')
      {
        return true;
      }
      if (expressionString[index] == ')' && openBrackets > 0 && openParameterBrackets > 0 && index + 1 < expressionString.Length && expressionString[index + 1] == ')')
      {
        return true;
      }
      return false;
    }
  }
}
