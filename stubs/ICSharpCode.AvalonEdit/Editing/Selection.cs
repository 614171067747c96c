// Stand-in for AvalonEdit's Selection (ICSharpCode.AvalonEdit.Editing): the selected text of the text area.
namespace ICSharpCode.AvalonEdit.Editing
{
    public sealed class Selection
    {
        private readonly TextArea textArea;

        internal Selection(TextArea textArea)
        {
            this.textArea = textArea;
        }

        public bool IsEmpty => textArea.TextView.SelectionLength == 0;

        /// <summary>Puts text in place of the selection; the caret ends after it.</summary>
        public void ReplaceSelectionWithText(string newText)
        {
            var start = textArea.TextView.SelectionStartOffset;
            textArea.Document.Replace(start, textArea.TextView.SelectionLength, newText);
            textArea.Caret.Offset = start + (newText ?? string.Empty).Length;
        }
    }
}
