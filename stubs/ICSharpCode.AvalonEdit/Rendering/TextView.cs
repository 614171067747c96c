// Stand-in for AvalonEdit's TextView (ICSharpCode.AvalonEdit.Rendering): shows the TextDocument as one paragraph
// per line, styled by the LineTransformers, in a RichTextBox that also takes the typing. Each edit is read back
// into the document, and each change of the document (or Redraw) draws the lines anew, keeping caret and selection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Rendering
{
    public class TextView : RichTextBox, ITextRunConstructionContext
    {
        private TextDocument document;
        private bool isDrawing;
        private int[] readBackSelection;

        public TextView()
        {
            IsUndoEnabled = false;
            AcceptsTab = false;
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            Document = new FlowDocument { PagePadding = new Thickness(0) };
        }

        public IList<DocumentColorizingTransformer> LineTransformers { get; } = new List<DocumentColorizingTransformer>();

        internal TextDocument EditorDocument
        {
            get { return document; }
            set
            {
                if (document != null)
                    document.Changed -= OnDocumentChanged;
                document = value;
                if (document != null)
                    document.Changed += OnDocumentChanged;
                Draw(0, 0, 0);
            }
        }

        TextDocument ITextRunConstructionContext.Document => document;

        /// <summary>Draws every line again, e.g. after a transformer's settings changed.</summary>
        public void Redraw()
        {
            int selectionStart = GetOffset(Selection.Start);
            Draw(GetOffset(CaretPosition), selectionStart, GetOffset(Selection.End) - selectionStart);
        }

        internal int CaretOffset
        {
            get { return GetOffset(CaretPosition); }
            set { CaretPosition = GetPointer(value); }
        }

        internal int SelectionStartOffset => GetOffset(Selection.Start);

        internal int SelectionLength => GetOffset(Selection.End) - GetOffset(Selection.Start);

        /// <summary>Document offset of a position, or null when the position is not over text.</summary>
        internal int? GetOffsetFromPoint(Point point)
        {
            var pointer = GetPositionFromPoint(point, false);
            return pointer == null ? (int?)null : GetOffset(pointer);
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (isDrawing || document == null)
                return;

            // The box's own text puts "\r\n" between paragraphs and after the last one; offsets are read the same way.
            var flowDocument = Document;
            var text = new TextRange(flowDocument.ContentStart, flowDocument.ContentEnd).Text;
            if (text.EndsWith("\r\n"))
                text = text.Substring(0, text.Length - 2);
            int caret = Math.Min(new TextRange(flowDocument.ContentStart, CaretPosition).Text.Length, text.Length);
            int selectionStart = Math.Min(new TextRange(flowDocument.ContentStart, Selection.Start).Text.Length, text.Length);
            int selectionEnd = Math.Min(new TextRange(flowDocument.ContentStart, Selection.End).Text.Length, text.Length);

            // The paragraphs are drawn anew when the document reports the change, before its TextChanged listeners run.
            readBackSelection = new[] { caret, selectionStart, selectionEnd - selectionStart };
            try
            {
                document.Text = text;
            }
            finally
            {
                readBackSelection = null;
            }
        }

        private void OnDocumentChanged(object sender, DocumentChangeEventArgs e)
        {
            if (readBackSelection != null)
            {
                Draw(readBackSelection[0], readBackSelection[1], readBackSelection[2]);
                return;
            }
            // The paragraphs still show the old text here, so the old caret can be moved along with the change.
            int selectionStart = e.GetNewOffset(GetOffset(Selection.Start));
            int selectionEnd = e.GetNewOffset(GetOffset(Selection.End));
            Draw(e.GetNewOffset(GetOffset(CaretPosition)), selectionStart, selectionEnd - selectionStart);
        }

        private void Draw(int caret, int selectionStart, int selectionLength)
        {
            isDrawing = true;
            try
            {
                var blocks = Document.Blocks;
                blocks.Clear();
                if (document == null)
                {
                    blocks.Add(new Paragraph());
                    return;
                }

                var defaults = new VisualLineElementTextRunProperties(new Typeface(FontFamily, FontStyle, FontWeight, FontStretch), Foreground);
                foreach (var line in document.Lines)
                {
                    var elements = new List<VisualLineElement> { new VisualLineElement(line.Offset, line.Length, defaults.Clone()) };
                    foreach (var transformer in LineTransformers)
                        transformer.Colorize(this, line, elements);

                    var paragraph = new Paragraph { Margin = new Thickness(0) };
                    foreach (var element in elements.Where(el => el.DocumentLength > 0))
                    {
                        var properties = element.TextRunProperties;
                        paragraph.Inlines.Add(new Run(document.GetText(element.DocumentOffset, element.DocumentLength))
                        {
                            FontFamily = properties.Typeface.FontFamily,
                            FontStyle = properties.Typeface.Style,
                            FontWeight = properties.Typeface.Weight,
                            FontStretch = properties.Typeface.Stretch,
                            Foreground = properties.ForegroundBrush
                        });
                    }
                    blocks.Add(paragraph);
                }

                caret = Clamp(caret);
                selectionStart = Clamp(selectionStart);
                int selectionEnd = Clamp(selectionStart + selectionLength);
                Selection.Select(GetPointer(selectionStart), GetPointer(selectionEnd));
                CaretPosition = GetPointer(caret);
            }
            finally
            {
                isDrawing = false;
            }
        }

        private int Clamp(int offset)
        {
            return Math.Max(0, Math.Min(offset, document == null ? 0 : document.TextLength));
        }

        /// <summary>Document offset of a position in the drawn paragraphs (one per document line).</summary>
        private int GetOffset(TextPointer pointer)
        {
            if (document == null || pointer.Paragraph == null)
                return 0;
            int lineIndex = Document.Blocks.ToList().IndexOf(pointer.Paragraph);
            if (lineIndex < 0 || lineIndex >= document.LineCount)
                return 0;
            var line = document.Lines[lineIndex];
            return line.Offset + Math.Min(new TextRange(pointer.Paragraph.ContentStart, pointer).Text.Length, line.Length);
        }

        /// <summary>Position in the drawn paragraphs of a document offset.</summary>
        private TextPointer GetPointer(int offset)
        {
            if (document == null)
                return Document.ContentStart;
            var line = document.GetLineByOffset(Clamp(offset));
            var paragraph = (Paragraph)Document.Blocks.ElementAt(line.LineNumber - 1);
            var remaining = Clamp(offset) - line.Offset;
            var pointer = paragraph.ContentStart;
            while (remaining > 0)
            {
                if (pointer.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.Text)
                {
                    int runLength = Math.Min(pointer.GetTextRunLength(LogicalDirection.Forward), remaining);
                    pointer = pointer.GetPositionAtOffset(runLength, LogicalDirection.Forward);
                    remaining -= runLength;
                }
                else
                {
                    var next = pointer.GetNextContextPosition(LogicalDirection.Forward);
                    if (next == null || next.CompareTo(paragraph.ContentEnd) > 0)
                        break;
                    pointer = next;
                }
            }
            return pointer;
        }
    }
}
