// Stand-in for AvalonEdit's ICompletionData (ICSharpCode.AvalonEdit.CodeCompletion): one entry of a completion list.
using System;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit.CodeCompletion
{
    public interface ICompletionData
    {
        ImageSource Image { get; }

        /// <summary>The text the entry is matched against while typing.</summary>
        string Text { get; }

        object Content { get; }

        object Description { get; }

        double Priority { get; }

        /// <summary>Puts the entry into the document in place of the typed segment.</summary>
        void Complete(TextArea textArea, ISegment completionSegment, EventArgs insertionRequestEventArgs);
    }
}
