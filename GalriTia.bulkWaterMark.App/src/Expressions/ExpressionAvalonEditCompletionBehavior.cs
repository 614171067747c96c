/*
 * Adds expression completion, hover tooltips and parameter hints to an AvalonEdit TextEditor as a
 * WPF behavior. The constructor builds completion entries from every expressions plug-in: one
 * context entry per plug-in, plus that context's expressions keyed by the context name. OnLoaded
 * hooks the editor's text-entry, text-change, mouse-hover and key events, and the Text dependency
 * property mirrors the document text in both directions. Typing '{' offers contexts, typing '.'
 * after "{Name" offers that context's expressions, and other typed characters or Backspace rebuild
 * a parameter hint by scanning backwards from the caret. Every tooltip goes through the ToolTip
 * property, whose setter closes the previous one first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Document;
using GalriTia.Common.Base;
using GalriTia.Common.Extensions;
using GalriTia.Common.PlugIn;
using GalriTia.Common.UI.Behaviors;
using GalriTia.GrfX.Framework.Expressions;
using GalriTia.GrfX.Framework.PlugIns.Interfaces;

namespace GalriTia.bulkWaterMark.App.Expressions
{
    public class ExpressionAvalonEditCompletionBehavior : BehaviorBase<TextEditor>
    {
        /// <summary>
        /// Binds two-way by default, so bindings receive the edits pushed by OnTextChanged; the
        /// change callback writes outside values back into the editor document.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(ExpressionAvalonEditCompletionBehavior), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, TextPropertyChangedCallback));

        /// <summary>
        /// Context name to that context's expression entries; Dictionary.Add throws if two plug-ins
        /// report the same context name.
        /// </summary>
        private readonly Dictionary<string, ExpressionCompletionData[]> expressionCompletionDatas = new Dictionary<string, ExpressionCompletionData[]>();
        /// <summary>
        /// One entry per plug-in in plug-in order, offered after '{' and searched by hover
        /// tooltips.
        /// </summary>
        private readonly ExpressionContextCompletionData[] contextCompletionDatas;
        /// <summary>
        /// Non-null only while a completion window is in use; OnTextAreaTextEntering uses it to
        /// decide whether to commit a selection.
        /// </summary>
        private CompletionWindow completionWindow;
        private ToolTip toolTip;
        /// <summary>
        /// Read from the editor's parent on load and applied to description text in tooltips.
        /// </summary>
        private System.Windows.Media.FontFamily fontFamily;

        public ExpressionAvalonEditCompletionBehavior()
        {
            var plugIns = Singleton<PlugInHelper>.Instance.GetPlugInsOfType<IExpressionsPlugIn>();
            contextCompletionDatas = plugIns.Select(p => new ExpressionContextCompletionData(p.GetInstance<ExpressionContext>())).ToArray();

            foreach (var plugIn in plugIns)
            {
                var expressionContext = plugIn.GetInstance<ExpressionContext>();
                expressionCompletionDatas.Add(expressionContext.Name, expressionContext.Expressions.Select(e => new ExpressionCompletionData(e)).ToArray());
            }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Setting a value closes the old tooltip, stores the new one on the editor and opens it
        /// against the editor; setting null just closes and clears.
        /// </summary>
        private System.Windows.Controls.ToolTip ToolTip
        {
            get { return toolTip; }
            set
            {
                // close old tooltip (if necessary)
                if (toolTip != null) toolTip.IsOpen = false;
                // register new tooltip
                toolTip = value;
                AssociatedObject.ToolTip = value;
                // show new tooltip
                if (value == null) return;
                value.PlacementTarget = AssociatedObject;
                value.IsOpen = true;
            }
        }

        protected override void OnLoaded()
        {
            // Each handler is removed before being added so a repeated Loaded does not subscribe
            // it twice.
            AssociatedObject.TextArea.TextEntered -= OnTextAreaTextEntered;
            AssociatedObject.TextArea.TextEntered += OnTextAreaTextEntered;
            AssociatedObject.TextArea.TextEntering -= OnTextAreaTextEntering;
            AssociatedObject.TextArea.TextEntering += OnTextAreaTextEntering;
            AssociatedObject.TextChanged -= OnTextChanged;
            AssociatedObject.TextChanged += OnTextChanged;
            AssociatedObject.MouseHover -= OnMouseHover;
            AssociatedObject.MouseHover += OnMouseHover;
            AssociatedObject.MouseHoverStopped -= OnMouseHoverStopped;
            AssociatedObject.MouseHoverStopped += OnMouseHoverStopped;
            AssociatedObject.PreviewKeyDown -= OnPreviewKeyDown;
            AssociatedObject.PreviewKeyDown += OnPreviewKeyDown;

            // Turns off the tooltip service for the editor so tooltips appear only when the
            // ToolTip setter opens them.
            ToolTipService.SetIsEnabled(AssociatedObject, false);
            fontFamily = TextElement.GetFontFamily(AssociatedObject.Parent);
        }

        protected override void OnUnloaded()
        {
            AssociatedObject.TextArea.TextEntered -= OnTextAreaTextEntered;
            AssociatedObject.TextArea.TextEntering -= OnTextAreaTextEntering;
            AssociatedObject.TextChanged -= OnTextChanged;
            AssociatedObject.MouseHover -= OnMouseHover;
            AssociatedObject.MouseHoverStopped -= OnMouseHoverStopped;
            AssociatedObject.PreviewKeyDown -= OnPreviewKeyDown;
        }

        private static void TextPropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            var behavior = dependencyObject as ExpressionAvalonEditCompletionBehavior;
            // Ignores null values and changes that arrive before the behavior is attached.
            if (behavior == null || behavior.AssociatedObject == null || dependencyPropertyChangedEventArgs.NewValue == null) return;

            var textEditor = behavior.AssociatedObject;
            var text = (string)dependencyPropertyChangedEventArgs.NewValue;

            // The comparison breaks the loop with OnTextChanged: text pushed from the document
            // comes back equal and is not written again.
            if (textEditor.Document != null && textEditor.Document.Text != text)
            {
                textEditor.Document.Text = dependencyPropertyChangedEventArgs.NewValue.ToString();
            }
        }

        /// <summary>
        /// TextEntered fires after insertion, so Text already holds the typed character and the
        /// caret sits just after it.
        /// </summary>
        private void OnTextAreaTextEntered(object sender, TextCompositionEventArgs e)
        {
            var text = AssociatedObject.Text;
            var caretOffset = AssociatedObject.CaretOffset;

            // Characters other than the two triggers only refresh the parameter hint.
            if (e.Text != "{" && e.Text != ".")
            {
                CreateParameterToolTip(e.Text);
                return;
            }

            // A new window is created for every trigger; any earlier reference is replaced.
            completionWindow = new CompletionWindow(AssociatedObject.TextArea);
            var data = completionWindow.CompletionList.CompletionData;

            if (e.Text == "{")
            {
                contextCompletionDatas.ForEach(data.Add);
            }
            else if (e.Text == ".")
            {
                // Scans every offset from the caret back to 0. Example: "{Date." with caret 6
                // finds '{' at 0, distance 6-2-0 = 4, name "Date". Scanning does not stop at a
                // match, so each earlier '{' whose span up to the dot is a known context name also
                // adds its entries.
                while (caretOffset >= 0)
                {
                    if (StartsWithTriggerCharacter(text, caretOffset, '{'))
                    {
                        // The 2 discounts the typed '.' and the '{' itself, so the span ends just
                        // before the dot.
                        var caretDistance = AssociatedObject.CaretOffset - 2 - caretOffset;
                        if (caretDistance < 0) break;

                        var expressionContextName = text.Substring(caretOffset + 1, caretDistance);
                        ExpressionCompletionData[] completionDatas;
                        if (expressionCompletionDatas.TryGetValue(expressionContextName, out completionDatas))
                        {
                            completionDatas.ForEach(data.Add);
                        }
                    }

                    caretOffset--;
                }
            }

            // With no entries the window is dropped without being shown.
            if (data.Count == 0)
            {
                completionWindow = null;
                return;
            }

            completionWindow.Show();
            // Clearing the field on close stops OnTextAreaTextEntering from forwarding input to a
            // closed list.
            completionWindow.Closed += (closedWindow, closedArgs) => completionWindow = null;
        }

        private void OnTextAreaTextEntering(object sender, TextCompositionEventArgs e)
        {
            if (e.Text.Length > 0 && completionWindow != null)
            {
                // A non-letter, non-digit such as a space or '(' asks the open list to insert its
                // selected item before that character goes in.
                if (!char.IsLetterOrDigit(e.Text[0]))
                {
                    completionWindow.CompletionList.RequestInsertion(e);
                }
            }
        }

        private void OnTextChanged(object sender, EventArgs e)
        {
            // Pushes every document edit into Text so two-way bindings stay current.
            var textEditor = sender as TextEditor;
            if (textEditor != null && textEditor.Document != null) Text = textEditor.Document.Text;
        }

        private void OnMouseHover(object sender, MouseEventArgs e)
        {
            // Null when the pointer is not over text, in which case the current tooltip is left
            // alone.
            ICSharpCode.AvalonEdit.TextViewPosition? textViewPosition = AssociatedObject.GetPositionFromPoint(e.GetPosition(AssociatedObject));

            if (textViewPosition.HasValue)
            {
                var word = AssociatedObject.Document.GetWordUnderMouse(textViewPosition.Value);
                // A word with no match yields null, which closes any tooltip already shown.
                ToolTip = CreateToolTipFromWord(word);
            }

            e.Handled = true;
        }

        private void OnMouseHoverStopped(object sender, MouseEventArgs e)
        {
            // Only hides the tooltip; it stays registered until the next hover or hint replaces
            // it.
            if (ToolTip != null) ToolTip.IsOpen = false;
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // PreviewKeyDown runs before the deletion, so the hint is rebuilt from text that still
            // holds the character being removed.
            if (e.Key == Key.Back && !string.IsNullOrEmpty(AssociatedObject.Text))
            {
                CreateParameterToolTip();
            }
        }

        /// <summary>
        /// Splits the word on dots. One part matches the first context whose name is a prefix of
        /// it; two or more match a context by prefix on the first part and an expression by prefix
        /// on the second. Prefix matching lets trailing characters such as '}' or '(' still match.
        /// </summary>
        private System.Windows.Controls.ToolTip CreateToolTipFromWord(string word)
        {
            var splittedWords = word.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            if (!splittedWords.Any()) return null;

            if (splittedWords.Length == 1)
            {
                var foundContext = contextCompletionDatas.FirstOrDefault(c => splittedWords.Single().StartsWith(c.Text));
                if (foundContext == null) return null;

                return new ToolTip { Content = CreateToolTipStackPanel(foundContext.Text, (string)foundContext.Description, foundContext.Image) };
            }
            else
            {
                var contextName = expressionCompletionDatas.Keys.FirstOrDefault(c => splittedWords[0].StartsWith(c));
                if (contextName == null) return null;

                var foundExpression = expressionCompletionDatas[contextName].FirstOrDefault(e => splittedWords[1].StartsWith(e.Text));
                if (foundExpression == null) return null;

                // Single throws unless exactly one context entry's text equals the matched
                // dictionary key.
                var foundContext = contextCompletionDatas.Single(c => c.Text == contextName);
                return new ToolTip { Content = CreateToolTipStackPanel(foundContext.Text + "." + foundExpression.Text, (string)foundExpression.Description, foundExpression.Image, foundExpression.Expression.Usage) };
            }
        }

        /// <summary>
        /// Builds a header row of image and text, then adds the description in the editor font and
        /// the usage line only when each is non-empty.
        /// </summary>
        private StackPanel CreateToolTipStackPanel(string text, string description, System.Windows.Media.ImageSource imageSource, string usage = null)
        {
            var stackPanel = new StackPanel { Orientation = Orientation.Horizontal };
            stackPanel.Children.Add(new Image { Source = imageSource, Margin = new Thickness(2) });
            stackPanel.Children.Add(new TextBlock { Text = text, Margin = new Thickness(2) });

            var toolTipStackPanel = new StackPanel();
            toolTipStackPanel.Children.Add(stackPanel);

            if (!string.IsNullOrEmpty(description))
            {
                toolTipStackPanel.Children.Add(new TextBlock { Text = description, Margin = new Thickness(2), FontFamily = fontFamily });
            }

            if (!string.IsNullOrEmpty(usage))
            {
                toolTipStackPanel.Children.Add(new TextBlock { Text = usage, Margin = new Thickness(2) });
            }

            return toolTipStackPanel;
        }

        /// <summary>
        /// True when text at offset begins with the character, except when the character just
        /// before it is the same one, so the second of a doubled pair such as "{{" is not a
        /// trigger. An offset equal to the text length gives an empty substring and returns false.
        /// </summary>
        private bool StartsWithTriggerCharacter(string text, int offset, char triggerCharacter)
        {
            var triggerCharacters = triggerCharacter.ToString();
            if (!text.Substring(offset).StartsWith(triggerCharacters)) return false;
            if (offset == 0) return true;
            if (text.Substring(offset - 1).StartsWith(triggerCharacters + triggerCharacters)) return false;
            return true;
        }

        /// <summary>
        /// Walks back from the caret to the enclosing "{Context.Expression(" and shows its
        /// parameter list with the current argument in bold.
        /// </summary>
        private void CreateParameterToolTip(string enteredCharacter = null)
        {
            // After a typed character the scan starts at the caret; for Backspace it starts two
            // back, skipping the character about to be deleted.
            var caretOffset = string.IsNullOrEmpty(enteredCharacter) ? AssociatedObject.CaretOffset - 2 : AssociatedObject.CaretOffset;
            var text = AssociatedObject.Text;
            var hasFound = false;
            // Counts closing braces seen to the right that are not yet matched by an opening
            // brace, i.e. how deep the scan is inside nested expressions.
            var moreExpressions = 0;

            while (caretOffset >= 0)
            {
                if (StartsWithTriggerCharacter(text, caretOffset, '}'))
                {
                    moreExpressions++;
                }

                if (moreExpressions > 0)
                {
                    // Inside a nested expression its dots and commas become '|' so they neither
                    // split the name nor count as argument separators; replacing one character
                    // with one keeps all offsets valid.
                    if (text[caretOffset] == '.' || text[caretOffset] == ',')
                    {
                        text = text.Remove(caretOffset, 1);
                        text = text.Insert(caretOffset, "|");
                    }
                }

                if (StartsWithTriggerCharacter(text, caretOffset, '{'))
                {
                    // This '{' opens a nested expression already closed to the right, so it is
                    // skipped and one nesting level is dropped.
                    if (moreExpressions > 0)
                    {
                        moreExpressions--;
                        caretOffset--;
                        continue;
                    }

                    // The span runs from after '{' up to, but not including, the last character
                    // before the caret. Example: "{Ctx.Fn(a," with caret 10 gives distance 8 and
                    // span "Ctx.Fn(a".
                    var caretDistance = AssociatedObject.CaretOffset - 2 - caretOffset;
                    if (caretDistance < 0) break;

                    var expressionContextNameAndExpressionName = text.Substring(caretOffset + 1, caretDistance);
                    var splittedWords = expressionContextNameAndExpressionName.Split(new[] { "." }, StringSplitOptions.RemoveEmptyEntries).Take(2).ToArray();
                    // Without both a context and an expression name there is nothing to describe,
                    // and the scan ends with the hint cleared.
                    if (splittedWords.Length != 2) break;

                    ExpressionCompletionData[] completionDatas;
                    if (expressionCompletionDatas.TryGetValue(splittedWords[0], out completionDatas))
                    {
                        var charIndex = splittedWords[1].IndexOf("(");
                        // Cuts at '(' so "Fn(a" yields the expression name "Fn".
                        var expressionName = charIndex == -1 ? splittedWords[1] : splittedWords[1].Substring(0, charIndex);
                        var foundExpression = completionDatas.FirstOrDefault(e => e.Expression.Name == expressionName);

                        // A match without parameters gets no hint; the scan continues further
                        // left.
                        if (foundExpression != null && foundExpression.Expression.HasParameters)
                        {
                            var expression = foundExpression.Expression;
                            // Commas typed so far plus the entered character give the argument
                            // index; "Fn(a" with ',' entered gives 1, the second parameter.
                            var paramIndex = (splittedWords[1] + enteredCharacter).Count(c => c == ',');

                            var toolTipStackPanel = new StackPanel();
                            var stackPanel = new StackPanel { Orientation = Orientation.Horizontal };

                            stackPanel.Children.Add(new Image { Source = foundExpression.Image, Margin = new Thickness(2) });
                            stackPanel.Children.Add(new TextBlock { Text = "{" + expression.Name + "(", Margin = new Thickness(2) });

                            toolTipStackPanel.Children.Add(stackPanel);

                            var parameterAttributes = expression.ParameterAttributes.ToArray();
                            ExpressionParameterAttribute selectedParameterAttribute = null;

                            for (var i = 0; i < parameterAttributes.Length; i++)
                            {
                                var p = parameterAttributes[i];
                                var nameText = p.SupportsMultipleValues ? string.Format("{0}...", p.Name) : p.Name;
                                var finalText = p.IsMandatory ? nameText : string.Format("[{0}]", nameText);

                                // The parameter at the index is bold, and a multi-value parameter
                                // stays bold for any later index. With parameters a and b... and
                                // index 3, b is bold. The first name uses a negative left margin
                                // to sit against "(".
                                stackPanel.Children.Add(new TextBlock { Text = finalText, Margin = i == 0 ? new Thickness(-2, 2, 2, 2) : new Thickness(2), FontWeight = paramIndex == i || (paramIndex >= i && p.SupportsMultipleValues) ? FontWeights.Bold : FontWeights.Normal });
                                // Commas separate names and ")}" closes the list after the last
                                // one.
                                stackPanel.Children.Add(new TextBlock { Text = i != (parameterAttributes.Length - 1) ? "," : ")}", Margin = new Thickness(-2, 2, 2, 2) });

                                // Only an exact index selects a parameter, so extra values of a
                                // multi-value parameter show no parameter description.
                                if (paramIndex == i)
                                {
                                    selectedParameterAttribute = p;
                                }
                            }

                            if (!string.IsNullOrEmpty(expression.Description))
                            {
                                toolTipStackPanel.Children.Add(new TextBlock { Text = expression.Description, Margin = new Thickness(2), FontFamily = fontFamily });
                            }

                            if (selectedParameterAttribute != null && !string.IsNullOrEmpty(selectedParameterAttribute.Description))
                            {
                                var parameterDescriptionStackPanel = new StackPanel { Orientation = Orientation.Horizontal };
                                parameterDescriptionStackPanel.Children.Add(new TextBlock { Text = selectedParameterAttribute.Name + ":", Margin = new Thickness(2), FontWeight = FontWeights.Bold });
                                parameterDescriptionStackPanel.Children.Add(new TextBlock { Text = selectedParameterAttribute.Description, Margin = new Thickness(2), FontFamily = fontFamily });
                                toolTipStackPanel.Children.Add(parameterDescriptionStackPanel);
                            }

                            var parameterInfoToolTip = new System.Windows.Controls.ToolTip { Content = toolTipStackPanel, Placement = System.Windows.Controls.Primitives.PlacementMode.Relative };

                            // Moves the caret rectangle down by its own height so the hint appears
                            // below the current line.
                            var charRect = AssociatedObject.TextArea.Caret.CalculateCaretRectangle();
                            charRect.Offset(0, charRect.Height);

                            parameterInfoToolTip.PlacementRectangle = charRect;

                            ToolTip = parameterInfoToolTip;

                            hasFound = true;
                            break;
                        }
                    }
                }

                caretOffset--;
            }

            // Clears any earlier hint when no parameterized expression encloses the caret.
            if (!hasFound)
            {
                ToolTip = null;
            }
        }
    }
}
