/*
 * Restricts what a TextBox, or the editable text box inside a ComboBox, will accept by checking
 * each edit against a regular expression before the edit is applied. Setting Mask, directly or
 * through IsNumericOnly, runs OnMaskChanged. OnMaskChanged waits for Loaded if needed, compiles
 * the pattern into the read-only MaskExpression and hooks the text input, key, paste, copy and cut
 * handlers. Each handler builds the text the edit would produce with GetProposedText or
 * GetProposedTextBackspace, and blocks the edit when the regex rejects that text. A null mask
 * unhooks the handlers and clears the mask properties.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalriTia.Common.Localization;

namespace GalriTia.Common.UI.AttachedProperties
{
    public static class InputMaskingBehavior
    {
        /// <summary>
        /// Registered read-only, so only SetMaskExpression, which holds this private key, can write
        /// the compiled regex; other code reads it through MaskExpressionProperty or
        /// GetMaskExpression.
        /// </summary>
        private static readonly DependencyPropertyKey _maskExpressionPropertyKey = DependencyProperty.RegisterAttachedReadOnly("MaskExpression",
             typeof(Regex), typeof(InputMaskingBehavior), new FrameworkPropertyMetadata());

        /// <summary>
        /// Every change runs OnMaskChanged, and that callback is what turns a pattern into active
        /// input filtering.
        /// </summary>
        public static readonly DependencyProperty MaskProperty = DependencyProperty.RegisterAttached("Mask",
            typeof(string), typeof(InputMaskingBehavior), new FrameworkPropertyMetadata(OnMaskChanged));

        /// <summary>
        /// Its change callback writes a fixed pattern or null into Mask, so IsNumericOnly is a
        /// shortcut for a Mask value rather than a separate filter.
        /// </summary>
        public static readonly DependencyProperty IsNumericOnlyProperty = DependencyProperty.RegisterAttached("IsNumericOnly", typeof(bool), typeof(InputMaskingBehavior), new FrameworkPropertyMetadata(OnIsNumericOnly));
          
        public static readonly DependencyProperty MaskExpressionProperty = _maskExpressionPropertyKey.DependencyProperty;

          #region Attached Properties

        public static string GetMask(FrameworkElement frameworkElement)
        {
            if (frameworkElement == null)
            {
                throw new ArgumentNullException("frameworkElement");
            }

            // Only TextBox and ComboBox are accepted because SetOnMaskChanged can find a text box
            // only in those two; any other element throws ArgumentException, and the other
            // accessors check the same way.
            if (!(frameworkElement is TextBox || frameworkElement is ComboBox))
            {
                throw new ArgumentException("frameworkElement");
            }

            return frameworkElement.GetValue(MaskProperty) as string;
        }

        public static void SetMask(FrameworkElement frameworkElement, string mask)
        {
            if (frameworkElement == null)
            {
                throw new ArgumentNullException("frameworkElement");
            }

            if (!(frameworkElement is TextBox || frameworkElement is ComboBox))
            {
                throw new ArgumentException("frameworkElement");
            }

            frameworkElement.SetValue(MaskProperty, mask);
        }

        public static void SetIsNumericOnly(FrameworkElement frameworkElement, bool isNumericOnly)
        {
            if (frameworkElement == null)
            {
                throw new ArgumentNullException("frameworkElement");
            }

            if (!(frameworkElement is TextBox || frameworkElement is ComboBox))
            {
                throw new ArgumentException("frameworkElement");
            }

            frameworkElement.SetValue(IsNumericOnlyProperty, isNumericOnly);
        }

        public static bool GetIsNumericOnly(FrameworkElement frameworkElement)
        {
            if (frameworkElement == null)
            {
                throw new ArgumentNullException("frameworkElement");
            }

            if (!(frameworkElement is TextBox || frameworkElement is ComboBox))
            {
                throw new ArgumentException("frameworkElement");
            }

            return (bool)frameworkElement.GetValue(IsNumericOnlyProperty);
        }         
        #region Read-only

        /// <summary>
        /// Unlike the other accessors, this one does not check the element type, so the handlers
        /// can call it with the TextBox they receive; it returns null when no mask is active, which
        /// each handler treats as no filtering.
        /// </summary>
        public static Regex GetMaskExpression(FrameworkElement frameworkElement)
        {
            if (frameworkElement == null)
            {
                throw new ArgumentNullException("frameworkElement");
            }

            return frameworkElement.GetValue(MaskExpressionProperty) as Regex;
        }

        private static void SetMaskExpression(FrameworkElement frameworkElement, Regex regex)
        {
            frameworkElement.SetValue(_maskExpressionPropertyKey, regex);
        }

          #endregion
        #endregion
        #region Event handling

        private static void OnIsNumericOnly(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            bool isNumericOnly = (bool)e.NewValue;
            var frameworkElement = (FrameworkElement)dependencyObject;

            // Turning numeric-only on sets the mask to an optional minus followed by digits, so
            // "-12" and a lone "-" typed first pass and "1.5" does not; turning it off passes null,
            // which removes the mask.
            SetMask(frameworkElement, isNumericOnly ? @"^-?\d*$" : null);
        }

        private static void OnMaskChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var frameworkElement = (FrameworkElement)dependencyObject;

            // SetOnMaskChanged needs the ComboBox template to find its text box, so a change made
            // before the element is loaded is applied on Loaded instead.
            if (frameworkElement.IsLoaded)
            {
                SetOnMaskChanged(frameworkElement, (string)e.NewValue);
            }
            else
            {
                // The handler is declared before it is assigned so the lambda can remove itself,
                // which makes the deferred mask apply once; it applies the new value captured when
                // the change happened.
                RoutedEventHandler eventHandler = null;
                eventHandler = (sender, args) =>
                {
                    SetOnMaskChanged(frameworkElement, (string)e.NewValue);
                    frameworkElement.Loaded -= eventHandler;
                };
                frameworkElement.Loaded += eventHandler;
            }
        }

        private static void SetOnMaskChanged(FrameworkElement frameworkElement, string mask)
        {
            TextBox textBox;

            // For a ComboBox the filter goes on the PART_EditableTextBox from its template; if the
            // template has no such text box, the mask is silently not applied.
            if (frameworkElement is ComboBox)
            {
                var comboBox = (ComboBox)frameworkElement;
                textBox = comboBox.Template.FindName("PART_EditableTextBox", comboBox) as TextBox;
                if (textBox == null)
                {
                    return;
                }
            }
            else
            {
                textBox = (TextBox)frameworkElement;
            }

            // Removing first keeps each handler attached at most once when the mask changes
            // several times; removing a handler that was never added does nothing.
            textBox.PreviewTextInput -= textBox_PreviewTextInput;
            textBox.PreviewKeyDown -= textBox_PreviewKeyDown;
            DataObject.RemovePastingHandler(textBox, Pasting);
            DataObject.RemoveCopyingHandler(textBox, NoDragCopy);
            CommandManager.RemovePreviewExecutedHandler(textBox, NoCutting);

            if (mask == null)
            {
                frameworkElement.ClearValue(MaskProperty);
                frameworkElement.ClearValue(_maskExpressionPropertyKey);
            }
            else
            {
                // The mask and compiled regex are stored on the text box itself, not on the
                // ComboBox, because the handlers look them up on the sender they receive, which is
                // the text box.
                textBox.SetValue(MaskProperty, mask);
                // The regex is compiled once per mask change and reused on every keystroke;
                // IgnorePatternWhitespace means unescaped spaces in the mask are ignored, so a
                // literal space must be escaped to match.
                SetMaskExpression(textBox, new Regex(mask, RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace));
                textBox.PreviewTextInput += textBox_PreviewTextInput;
                textBox.PreviewKeyDown += textBox_PreviewKeyDown;
                DataObject.AddPastingHandler(textBox, Pasting);
                DataObject.AddCopyingHandler(textBox, NoDragCopy);
                CommandManager.AddPreviewExecutedHandler(textBox, NoCutting);
            }
        }

        /// <summary>
        /// Marks Cut as handled during preview, so cutting never runs on a masked text box,
        /// whatever text the cut would leave.
        /// </summary>
        private static void NoCutting(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Cut)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Cancels copying only when it starts a drag, so dragging selected text out is blocked
        /// while ordinary copy still works.
        /// </summary>
        private static void NoDragCopy(object sender, DataObjectCopyingEventArgs e)
        {
            if (e.IsDragDrop)
            {
                e.CancelCommand();
            }
        }

        /// <summary>
        /// Judges typed text by the full text the input would produce, so a pattern anchored with ^
        /// and $ is tested against the whole field, not the typed character alone.
        /// </summary>
        private static void textBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var textBox = sender as TextBox;
            Regex regex = GetMaskExpression(textBox);

            if (regex == null)
            {
                return;
            }
            // ReSharper disable once AssignNullToNotNullAttribute
            string proposedText = GetProposedText(textBox, e.Text);
            // Example: with mask ^-?\d*$ and text "12" with the caret at 2, typing "a" proposes
            // "12a", which fails, so the character is dropped.
            if (regex.IsMatch(proposedText) == false)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Backspace removes text without producing text input, so it is checked here from the key;
        /// Space is checked the same way.
        /// </summary>
        private static void textBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var textBox = sender as TextBox;
            Regex regex = GetMaskExpression(textBox);
            if (regex == null)
            {
                return;
            }

            string prospectiveText = null;
            // ReSharper disable once SwitchStatementMissingSomeCases
            switch (e.Key)
            {
                case Key.Space:
                    // ReSharper disable once AssignNullToNotNullAttribute
                    prospectiveText = GetProposedText(textBox, " ");
                    break;
                case Key.Back:
                    prospectiveText = GetProposedTextBackspace(textBox);
                    break;
            }
            // An empty result is never blocked, so clearing the field with Backspace is allowed
            // even when the mask rejects an empty string; keys other than Space and Backspace
            // leave prospectiveText null and pass.
            if (prospectiveText != null && prospectiveText != string.Empty && regex.IsMatch(prospectiveText) == false)
            {
                e.Handled = true;
            }
        } 
        #endregion
        #region Private Methods

            private static void Pasting(object sender, DataObjectPastingEventArgs e)
        {
            var textBox = sender as TextBox;
            Regex regex = GetMaskExpression(textBox);

            if (regex == null)
            {
                return;
            }

            // Only string data is checked, and pasted text goes through the same proposed-text
            // test as typed input.
            if (e.DataObject.GetDataPresent(typeof(string)))
            {
                // ReSharper disable once AssignNullToNotNullAttribute
                var pastedText = e.DataObject.GetData(typeof(string)) as string;

                string proposedText = GetProposedText(textBox, pastedText);

                if (regex.IsMatch(proposedText) == false)
                {
                    e.CancelCommand();
                }
            }
            else
            {
                // A paste without string data is cancelled outright on a masked box.
                e.CancelCommand();
            }
        }

        /// <summary>
        /// With a selection, the result is the text without the selection; with no selection, the
        /// character before the caret is removed too. Example: "123" with the caret at 2 and
        /// nothing selected gives "13", and with "23" selected it gives "1".
        /// </summary>
        private static string GetProposedTextBackspace(TextBox textBox)
        {
            string text = GetTextWithSelectionRemoved(textBox);

            // SelectionStart > 0 skips a backspace at the start of the field, and the length check
            // keeps Remove inside the string.
            if ((textBox.SelectionStart > 0) && (textBox.SelectionLength == 0) && (text.Length >= textBox.SelectionStart))
            {
                text = text.Remove(textBox.SelectionStart - 1, 1);
            }

            return text;
        }

        /// <summary>
        /// Removes any selection first, since typing or pasting replaces it, then inserts the new
        /// text at the caret. Example: "12" with the caret at 1 and "5" typed gives "152".
        /// </summary>
        private static string GetProposedText(TextBox textBox, string newText)
        {
            string text = GetTextWithSelectionRemoved(textBox);

            text = text.Insert(textBox.CaretIndex, newText);

            return text;
        }

        private static string GetTextWithSelectionRemoved(TextBox textBox)
        {
            string text = textBox.Text;

            // A SelectionStart of -1 or a zero SelectionLength leaves the text unchanged.
            if ((textBox.SelectionStart != -1) && (textBox.SelectionLength > 0))
            {
                text = text.Remove(textBox.SelectionStart, textBox.SelectionLength);
            }

            return text;
        } 
        #endregion
    }
}
