using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.Document;

namespace GalriTia.bulkWaterMark.App.Expressions
{
  public static class TextDocumentExtensions
  {
    /// <summary>
    /// The run of letters, digits, '_' and '.' around a position, e.g. "Exif.DateTime" in
    /// "{Exif.DateTime}"; the braces and parameters around it are left out, so the hover tooltip
    /// finds the context by the word's start. Empty when no such character is there.
    /// </summary>
    public static string GetWordUnderMouse(this TextDocument document, TextViewPosition position)
    {
      var offset = document.GetOffset(position.Line, position.Column);
      var start = offset;
      while (start > 0 && IsWordCharacter(document.GetText(start - 1, 1)[0]))
        start--;
      var end = offset;
      while (end < document.TextLength && IsWordCharacter(document.GetText(end, 1)[0]))
        end++;
      return document.GetText(start, end - start);
    }

    private static bool IsWordCharacter(char c)
    {
      return char.IsLetterOrDigit(c) || c == '_' || c == '.';
    }
  }
}
