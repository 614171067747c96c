// Stand-in for AvalonEdit's VisualLineElement and VisualLineElementTextRunProperties
// (ICSharpCode.AvalonEdit.Rendering): a stretch of one line drawn with one typeface and foreground brush.
using System.Windows.Media;

namespace ICSharpCode.AvalonEdit.Rendering
{
    public class VisualLineElement
    {
        internal VisualLineElement(int documentOffset, int documentLength, VisualLineElementTextRunProperties textRunProperties)
        {
            DocumentOffset = documentOffset;
            DocumentLength = documentLength;
            TextRunProperties = textRunProperties;
        }

        internal int DocumentOffset { get; }

        internal int DocumentLength { get; set; }

        internal int DocumentEndOffset => DocumentOffset + DocumentLength;

        public VisualLineElementTextRunProperties TextRunProperties { get; }

        /// <summary>Cuts this element at a document offset inside it and returns the part after the cut.</summary>
        internal VisualLineElement SplitAt(int offset)
        {
            var tail = new VisualLineElement(offset, DocumentEndOffset - offset, TextRunProperties.Clone());
            DocumentLength = offset - DocumentOffset;
            return tail;
        }
    }

    public class VisualLineElementTextRunProperties
    {
        internal VisualLineElementTextRunProperties(Typeface typeface, Brush foregroundBrush)
        {
            Typeface = typeface;
            ForegroundBrush = foregroundBrush;
        }

        public Typeface Typeface { get; private set; }

        public Brush ForegroundBrush { get; private set; }

        public void SetTypeface(Typeface value)
        {
            Typeface = value;
        }

        public void SetForegroundBrush(Brush value)
        {
            ForegroundBrush = value;
        }

        internal VisualLineElementTextRunProperties Clone()
        {
            return new VisualLineElementTextRunProperties(Typeface, ForegroundBrush);
        }
    }
}
