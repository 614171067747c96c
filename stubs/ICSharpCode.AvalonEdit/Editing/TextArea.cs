// Stand-in for AvalonEdit's TextArea (ICSharpCode.AvalonEdit.Editing): holds the TextView that shows and takes the
// text, with its caret and selection, and raises TextEntering before and TextEntered after typed text goes in.
using System.Windows.Controls;
using System.Windows.Input;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;

namespace ICSharpCode.AvalonEdit.Editing
{
    public class TextArea : Decorator
    {
        public TextArea()
        {
            TextView = new TextView();
            Caret = new Caret(TextView);
            Selection = new Selection(this);
            Child = TextView;
            TextView.PreviewTextInput += (sender, e) => TextEntering?.Invoke(this, e);
            // The box marks typed text handled once it has inserted it; this handler still sees it afterwards.
            TextView.AddHandler(TextInputEvent, new TextCompositionEventHandler((sender, e) => TextEntered?.Invoke(this, e)), true);
        }

        /// <summary>Raised before typed text is inserted; handling it keeps the text out.</summary>
        public event TextCompositionEventHandler TextEntering;

        /// <summary>Raised after typed text has been inserted.</summary>
        public event TextCompositionEventHandler TextEntered;

        public TextView TextView { get; }

        public Caret Caret { get; }

        public Selection Selection { get; }

        public TextDocument Document
        {
            get { return TextView.EditorDocument; }
            set { TextView.EditorDocument = value; }
        }
    }
}
