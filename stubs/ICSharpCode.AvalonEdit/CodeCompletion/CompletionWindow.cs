// Stand-in for AvalonEdit's CompletionWindow (ICSharpCode.AvalonEdit.CodeCompletion): a borderless window under
// the caret listing completion entries. The typed segment runs from the caret where it opened to the caret now;
// Up/Down choose, Enter/Tab or a double click insert, Escape, moving before the segment or leaving the text closes.
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit.CodeCompletion
{
    public class CompletionWindow : Window
    {
        private readonly TextArea textArea;
        private TextDocument document;

        public CompletionWindow(TextArea textArea)
        {
            this.textArea = textArea;
            StartOffset = EndOffset = textArea.Caret.Offset;
            CompletionList = new CompletionList();
            Content = CompletionList;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            ShowActivated = false;
            SizeToContent = SizeToContent.WidthAndHeight;
            Owner = GetWindow(textArea);
            CompletionList.InsertionRequested += OnInsertionRequested;
        }

        public CompletionList CompletionList { get; }

        public int StartOffset { get; set; }

        public int EndOffset { get; set; }

        public new void Show()
        {
            var caret = textArea.Caret.CalculateCaretRectangle();
            var screenPoint = textArea.TextView.PointToScreen(caret.BottomLeft);
            var source = PresentationSource.FromVisual(textArea.TextView);
            if (source != null && source.CompositionTarget != null)
                screenPoint = source.CompositionTarget.TransformFromDevice.Transform(screenPoint);
            Left = screenPoint.X;
            Top = screenPoint.Y;

            document = textArea.Document;
            document.TextChanged += OnDocumentTextChanged;
            textArea.PreviewKeyDown += OnTextAreaPreviewKeyDown;
            textArea.LostKeyboardFocus += OnTextAreaLostKeyboardFocus;
            CompletionList.SelectItem(string.Empty);
            base.Show();
        }

        protected override void OnClosed(EventArgs e)
        {
            if (document != null)
                document.TextChanged -= OnDocumentTextChanged;
            textArea.PreviewKeyDown -= OnTextAreaPreviewKeyDown;
            textArea.LostKeyboardFocus -= OnTextAreaLostKeyboardFocus;
            base.OnClosed(e);
        }

        private void OnInsertionRequested(object sender, EventArgs e)
        {
            var item = CompletionList.SelectedItem as ICompletionData;
            // Closed first, so the document change the insertion makes no longer reaches this window.
            Close();
            if (item != null)
                item.Complete(textArea, new TextSegment(StartOffset, EndOffset - StartOffset), e);
        }

        private void OnDocumentTextChanged(object sender, EventArgs e)
        {
            var caret = textArea.Caret.Offset;
            if (caret < StartOffset || caret > document.TextLength)
            {
                Close();
                return;
            }
            EndOffset = caret;
            CompletionList.SelectItem(document.GetText(StartOffset, EndOffset - StartOffset));
        }

        private void OnTextAreaPreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Down:
                    CompletionList.SelectedIndex = Math.Min(CompletionList.SelectedIndex + 1, CompletionList.Items.Count - 1);
                    break;
                case Key.Up:
                    CompletionList.SelectedIndex = Math.Max(CompletionList.SelectedIndex - 1, 0);
                    break;
                case Key.Enter:
                case Key.Tab:
                    CompletionList.RequestInsertion(e);
                    break;
                case Key.Escape:
                    Close();
                    break;
                default:
                    return;
            }
            if (CompletionList.SelectedItem != null)
                CompletionList.ScrollIntoView(CompletionList.SelectedItem);
            e.Handled = true;
        }

        private void OnTextAreaLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var newFocus = e.NewFocus as DependencyObject;
            if (newFocus == null || !IsAncestorOf(newFocus))
                Close();
        }
    }
}
