// Stand-in for AvalonEdit's TextViewPosition (ICSharpCode.AvalonEdit): a line and column in the editor, both from 1.
namespace ICSharpCode.AvalonEdit
{
    public struct TextViewPosition
    {
        public TextViewPosition(int line, int column)
        {
            Line = line;
            Column = column;
        }

        public int Line { get; set; }

        public int Column { get; set; }
    }
}
