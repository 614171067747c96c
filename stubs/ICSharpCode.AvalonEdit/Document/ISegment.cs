// Stand-in for AvalonEdit's ISegment (ICSharpCode.AvalonEdit.Document): a stretch of the document's text.
namespace ICSharpCode.AvalonEdit.Document
{
    public interface ISegment
    {
        int Offset { get; }

        int Length { get; }

        int EndOffset { get; }
    }

    /// <summary>A plain segment, as the completion window hands it to ICompletionData.Complete.</summary>
    public class TextSegment : ISegment
    {
        public TextSegment(int offset, int length)
        {
            Offset = offset;
            Length = length;
        }

        public int Offset { get; }

        public int Length { get; }

        public int EndOffset => Offset + Length;
    }
}
