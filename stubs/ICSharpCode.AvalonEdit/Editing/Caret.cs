// Stand-in for AvalonEdit's Caret (ICSharpCode.AvalonEdit.Editing): the caret's document offset and where it is drawn.
using System.Windows;
using System.Windows.Documents;
using ICSharpCode.AvalonEdit.Rendering;

namespace ICSharpCode.AvalonEdit.Editing
{
    public sealed class Caret
    {
        private readonly TextView textView;

        internal Caret(TextView textView)
        {
            this.textView = textView;
        }

        public int Offset
        {
            get { return textView.CaretOffset; }
            set { textView.CaretOffset = value; }
        }

        /// <summary>The caret's rectangle, relative to the text view.</summary>
        public Rect CalculateCaretRectangle()
        {
            return textView.CaretPosition.GetCharacterRect(LogicalDirection.Forward);
        }
    }
}
