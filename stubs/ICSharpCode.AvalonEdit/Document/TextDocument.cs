// Stand-in for AvalonEdit's TextDocument (ICSharpCode.AvalonEdit.Document): the editor's text, split into lines
// at "\r\n", "\n" or "\r", with replace and the offset/line look-ups the expressions editor uses.
using System;
using System.Collections.Generic;

namespace ICSharpCode.AvalonEdit.Document
{
    public sealed class TextDocument
    {
        private string text = string.Empty;
        private List<DocumentLine> lines;

        public TextDocument()
        {
            lines = SplitLines(text);
        }

        public TextDocument(string initialText) : this()
        {
            Text = initialText;
        }

        /// <summary>Raised after every change of the text.</summary>
        public event EventHandler TextChanged;

        /// <summary>Raised after a change with its offset and lengths, for the view to move its caret.</summary>
        internal event EventHandler<DocumentChangeEventArgs> Changed;

        public string Text
        {
            get { return text; }
            set { Replace(0, text.Length, value ?? string.Empty); }
        }

        public int TextLength => text.Length;

        public IList<DocumentLine> Lines => lines.AsReadOnly();

        public int LineCount => lines.Count;

        public string GetText(int offset, int length)
        {
            return text.Substring(offset, length);
        }

        public void Replace(ISegment segment, string newText)
        {
            Replace(segment.Offset, segment.Length, newText);
        }

        public void Replace(int offset, int length, string newText)
        {
            if (offset < 0 || length < 0 || offset + length > text.Length)
                throw new ArgumentOutOfRangeException(nameof(offset));
            newText = newText ?? string.Empty;
            text = text.Substring(0, offset) + newText + text.Substring(offset + length);
            lines = SplitLines(text);
            Changed?.Invoke(this, new DocumentChangeEventArgs(offset, length, newText.Length));
            TextChanged?.Invoke(this, EventArgs.Empty);
        }

        public DocumentLine GetLineByNumber(int number)
        {
            if (number < 1 || number > lines.Count)
                throw new ArgumentOutOfRangeException(nameof(number));
            return lines[number - 1];
        }

        public DocumentLine GetLineByOffset(int offset)
        {
            if (offset < 0 || offset > text.Length)
                throw new ArgumentOutOfRangeException(nameof(offset));
            foreach (var line in lines)
            {
                if (offset <= line.EndOffset)
                    return line;
            }
            return lines[lines.Count - 1];
        }

        /// <summary>Offset of a line (from 1) and column (from 1); a column past the line's end stops at it.</summary>
        public int GetOffset(int line, int column)
        {
            var documentLine = GetLineByNumber(line);
            if (column < 1)
                column = 1;
            return documentLine.Offset + Math.Min(column - 1, documentLine.Length);
        }

        private static List<DocumentLine> SplitLines(string text)
        {
            var result = new List<DocumentLine>();
            var start = 0;
            for (var i = 0; i < text.Length; i++)
            {
                if (text[i] != '\r' && text[i] != '\n')
                    continue;
                var delimiter = text[i] == '\r' && i + 1 < text.Length && text[i + 1] == '\n' ? 2 : 1;
                result.Add(new DocumentLine(result.Count + 1, start, i - start, delimiter));
                i += delimiter - 1;
                start = i + 1;
            }
            result.Add(new DocumentLine(result.Count + 1, start, text.Length - start, 0));
            return result;
        }
    }

    internal sealed class DocumentChangeEventArgs : EventArgs
    {
        public DocumentChangeEventArgs(int offset, int removalLength, int insertionLength)
        {
            Offset = offset;
            RemovalLength = removalLength;
            InsertionLength = insertionLength;
        }

        public int Offset { get; }

        public int RemovalLength { get; }

        public int InsertionLength { get; }

        /// <summary>Where an offset ends up after the change; one inside the removed text moves past the inserted text.</summary>
        public int GetNewOffset(int oldOffset)
        {
            if (oldOffset <= Offset)
                return oldOffset;
            if (oldOffset >= Offset + RemovalLength)
                return oldOffset - RemovalLength + InsertionLength;
            return Offset + InsertionLength;
        }
    }
}
