/*
 * Code-behind for the expression editor, whose text box paints syntax colours and an error
 * highlight through two line transformers. On Loaded it binds to an ExpressionsEditorViewModel
 * found in its DataContext. Whenever that view model raises RefreshTextBox, the view copies the
 * error span into the error transformer and repaints. Double-clicking an expression in the list,
 * or clicking a special-character button, inserts text at the caret or over the current selection.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using GalriTia.bulkWaterMark.App.Expressions;
using GalriTia.bulkWaterMark.App.ViewModels;
using GalriTia.GrfX.Framework.Expressions;

namespace GalriTia.bulkWaterMark.App.Views
{
    public partial class ExpressionsEditorView : UserControl
    {
        /// <summary>
        /// Kept as a field because OnRefreshTextBox updates its span on each refresh; the syntax
        /// transformer is never touched after being added.
        /// </summary>
        private readonly ExpressionExceptionDocumentColorizingTransformer errorColoringTransformer;

        private ExpressionsEditorViewModel viewModel;

        public ExpressionsEditorView()
        {
            InitializeComponent();
            errorColoringTransformer = new ExpressionExceptionDocumentColorizingTransformer();
            ExpressionTextBox.TextArea.TextView.LineTransformers.Add(new ExpressionSyntaxHighlightingDocumentColorizingTransformer());
            // Added after the syntax transformer, so it is applied after it and the error
            // colouring sits on top of the syntax colours.
            ExpressionTextBox.TextArea.TextView.LineTransformers.Add(errorColoringTransformer);
            Loaded += (sender, e) =>
            {
                // If the DataContext is not an ExpressionsEditorViewModel, nothing is hooked and
                // viewModel stays null.
                viewModel = DataContext as ExpressionsEditorViewModel;
                if (viewModel != null)
                {
                    // Loaded can fire more than once, so the handler is removed before it is
                    // added; the direct call that follows paints the current error span straight
                    // away.
                    viewModel.RefreshTextBox -= OnRefreshTextBox;
                    viewModel.RefreshTextBox += OnRefreshTextBox;
                    OnRefreshTextBox(sender, e);
                }
            };
        }

        private void OnRefreshTextBox(object sender, System.EventArgs eventArgs)
        {
            errorColoringTransformer.StartIndex = viewModel.StartIndex;
            errorColoringTransformer.Length = viewModel.Length;
            // Changing the transformer's span does not repaint the view by itself, so a redraw is
            // forced.
            ExpressionTextBox.TextArea.TextView.Redraw();
        }

        private TextPointer GetPointer(TextPointer startPointer, int startIndex)
        {
            var arbitraryPointer = startPointer;
            var characterCount = 0;
            while (characterCount < startIndex && arbitraryPointer != null)
            {
                var navigatedPointer = arbitraryPointer.GetPositionAtOffset(1, LogicalDirection.Forward);
                if (navigatedPointer == null)
                {
                    return arbitraryPointer;
                }
                arbitraryPointer = navigatedPointer;
                if (arbitraryPointer.GetPointerContext(LogicalDirection.Backward) == TextPointerContext.Text)
                {
                    characterCount++;
                }
            }
            return arbitraryPointer;
        }

        private void InsertTextIntoTextBox(string textToInsert)
        {
            if (ExpressionTextBox.TextArea.Selection.IsEmpty)
            {
                // With no selection, the text is spliced into Text at the caret and the caret is
                // moved past it; for example, caret 4 plus "abc" leaves the caret at 7.
                var caretIndex = ExpressionTextBox.CaretOffset;
                ExpressionTextBox.Text = ExpressionTextBox.Text.Insert(caretIndex, textToInsert);
                ExpressionTextBox.CaretOffset = caretIndex + textToInsert.Length;
            }
            else
            {
                // When text is selected, the selection is replaced instead, so the selected text
                // is overwritten.
                ExpressionTextBox.TextArea.Selection.ReplaceSelectionWithText(textToInsert);
            }
            // Focus returns to the editor so the user can keep typing after clicking the list or a
            // button.
            ExpressionTextBox.Focus();
        }

        private void OnExpressionsListBoxMouseDoubleClick(object sender, RoutedEventArgs args)
        {
            var expressionsListBox = (ListBox)sender;
            var expression = expressionsListBox.SelectedItem as IExpression;
            if (expression == null)
            {
                return;
            }
            // Square brackets are removed from the usage text before it is inserted; for example,
            // "Name([arg])" becomes "Name(arg)".
            InsertTextIntoTextBox(expression.Usage.Replace("[", string.Empty).Replace("]", string.Empty));
        }

        private void OnSpecialCharactersButtonClick(object sender, RoutedEventArgs args)
        {
            var button = (Button)sender;
            // The button's Content must be a string, or the cast throws.
            InsertTextIntoTextBox((string)button.Content);
        }
    }
}
