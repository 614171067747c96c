// Stand-in for AvalonEdit's DocumentLine (ICSharpCode.AvalonEdit.Document): one line of the document, its text
// without the line break.
namespace ICSharpCode.AvalonEdit.Document
{
    public sealed class DocumentLine : ISegment
    {
        internal DocumentLine(int lineNumber, int offset, int length, int delimiterLength)
        {
            LineNumber = lineNumber;
            Offset = offset;
            Length = length;
            DelimiterLength = delimiterLength;
        }

        public int LineNumber { get; }

        public int Offset { get; }

        public int Length { get; }

        public int EndOffset => Offset + Length;

        /// <summary>Length of the line break that ends the line: 0 on the last line, 1 or 2 otherwise.</summary>
        public int DelimiterLength { get; }
    }
}
