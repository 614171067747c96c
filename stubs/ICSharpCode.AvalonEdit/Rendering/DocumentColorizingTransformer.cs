// Stand-in for AvalonEdit's DocumentColorizingTransformer and ITextRunConstructionContext
// (ICSharpCode.AvalonEdit.Rendering): the TextView calls ColorizeLine for each line it draws, and ChangeLinePart
// restyles a part of that line.
using System;
using System.Collections.Generic;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Rendering
{
    public interface ITextRunConstructionContext
    {
        TextDocument Document { get; }
    }

    public abstract class DocumentColorizingTransformer
    {
        private DocumentLine currentLine;
        private List<VisualLineElement> currentElements;

        /// <summary>The document being drawn; set only while ColorizeLine runs.</summary>
        protected ITextRunConstructionContext CurrentContext { get; private set; }

        protected abstract void ColorizeLine(DocumentLine line);

        /// <summary>Calls action on the elements between two document offsets of the current line, split at both ends.</summary>
        protected void ChangeLinePart(int startOffset, int endOffset, Action<VisualLineElement> action)
        {
            if (startOffset < currentLine.Offset || endOffset > currentLine.EndOffset || endOffset < startOffset)
                throw new ArgumentOutOfRangeException(nameof(startOffset), "ChangeLinePart only accepts offsets within the current line.");
            SplitAt(startOffset);
            SplitAt(endOffset);
            foreach (var element in currentElements)
            {
                if (element.DocumentOffset >= startOffset && element.DocumentEndOffset <= endOffset && element.DocumentLength > 0)
                    action(element);
            }
        }

        internal void Colorize(ITextRunConstructionContext context, DocumentLine line, List<VisualLineElement> elements)
        {
            CurrentContext = context;
            currentLine = line;
            currentElements = elements;
            try
            {
                ColorizeLine(line);
            }
            finally
            {
                CurrentContext = null;
                currentLine = null;
                currentElements = null;
            }
        }

        private void SplitAt(int offset)
        {
            for (var i = 0; i < currentElements.Count; i++)
            {
                var element = currentElements[i];
                if (offset > element.DocumentOffset && offset < element.DocumentEndOffset)
                {
                    currentElements.Insert(i + 1, element.SplitAt(offset));
                    return;
                }
            }
        }
    }
}
