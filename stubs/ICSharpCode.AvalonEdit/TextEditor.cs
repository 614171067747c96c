// Stand-in for AvalonEdit's TextEditor (ICSharpCode.AvalonEdit): the editor control the expressions editor places
// in XAML; it hosts a TextArea over its TextDocument, and raises TextChanged and mouse hover events. Its
// SyntaxHighlighting holds the highlighting definition; the expressions editor's definition has no rules (its
// colours come from the line transformers), so no rule set is applied here.
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Highlighting;

namespace ICSharpCode.AvalonEdit
{
    public class TextEditor : Control
    {
        public static readonly RoutedEvent MouseHoverEvent =
            EventManager.RegisterRoutedEvent("MouseHover", RoutingStrategy.Bubble, typeof(MouseEventHandler), typeof(TextEditor));

        public static readonly RoutedEvent MouseHoverStoppedEvent =
            EventManager.RegisterRoutedEvent("MouseHoverStopped", RoutingStrategy.Bubble, typeof(MouseEventHandler), typeof(TextEditor));

        public static readonly DependencyProperty SyntaxHighlightingProperty =
            DependencyProperty.Register("SyntaxHighlighting", typeof(IHighlightingDefinition), typeof(TextEditor));

        private readonly DispatcherTimer hoverTimer;
        private Point hoverStartPoint;
        private bool isHovering;

        public TextEditor()
        {
            TextArea = new TextArea();
            AddVisualChild(TextArea);
            AddLogicalChild(TextArea);
            Document = new TextDocument();

            hoverTimer = new DispatcherTimer(DispatcherPriority.Background, Dispatcher) { Interval = SystemParameters.MouseHoverTime };
            hoverTimer.Tick += OnHoverTimerTick;
        }

        public event EventHandler TextChanged;

        public event MouseEventHandler MouseHover
        {
            add { AddHandler(MouseHoverEvent, value); }
            remove { RemoveHandler(MouseHoverEvent, value); }
        }

        public event MouseEventHandler MouseHoverStopped
        {
            add { AddHandler(MouseHoverStoppedEvent, value); }
            remove { RemoveHandler(MouseHoverStoppedEvent, value); }
        }

        public TextArea TextArea { get; }

        public TextDocument Document
        {
            get { return TextArea.Document; }
            set
            {
                if (TextArea.Document != null)
                    TextArea.Document.TextChanged -= OnDocumentTextChanged;
                TextArea.Document = value;
                if (value != null)
                    value.TextChanged += OnDocumentTextChanged;
                TextChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public string Text
        {
            get { return Document == null ? string.Empty : Document.Text; }
            set
            {
                if (Document == null)
                    Document = new TextDocument();
                Document.Text = value;
            }
        }

        public IHighlightingDefinition SyntaxHighlighting
        {
            get { return (IHighlightingDefinition)GetValue(SyntaxHighlightingProperty); }
            set { SetValue(SyntaxHighlightingProperty, value); }
        }

        public int CaretOffset
        {
            get { return TextArea.Caret.Offset; }
            set { TextArea.Caret.Offset = value; }
        }

        /// <summary>The line and column under a point relative to the editor, or null when no text is there.</summary>
        public TextViewPosition? GetPositionFromPoint(Point point)
        {
            var offset = TextArea.TextView.GetOffsetFromPoint(TranslatePoint(point, TextArea.TextView));
            if (!offset.HasValue || Document == null)
                return null;
            var line = Document.GetLineByOffset(offset.Value);
            return new TextViewPosition(line.LineNumber, offset.Value - line.Offset + 1);
        }

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index)
        {
            return TextArea;
        }

        protected override IEnumerator LogicalChildren => new object[] { TextArea }.GetEnumerator();

        protected override Size MeasureOverride(Size constraint)
        {
            TextArea.Measure(constraint);
            return TextArea.DesiredSize;
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            TextArea.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }

        /// <summary>Focus on the editor goes on to the text view, where the typing happens.</summary>
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            if (ReferenceEquals(e.NewFocus, this))
                TextArea.TextView.Focus();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            var point = e.GetPosition(this);
            if (Math.Abs(point.X - hoverStartPoint.X) <= SystemParameters.MouseHoverWidth / 2
                && Math.Abs(point.Y - hoverStartPoint.Y) <= SystemParameters.MouseHoverHeight / 2
                && (isHovering || hoverTimer.IsEnabled))
                return;
            StopHovering();
            hoverStartPoint = point;
            hoverTimer.Start();
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            StopHovering();
        }

        private void OnHoverTimerTick(object sender, EventArgs e)
        {
            hoverTimer.Stop();
            isHovering = true;
            RaiseEvent(new MouseEventArgs(Mouse.PrimaryDevice, Environment.TickCount) { RoutedEvent = MouseHoverEvent });
        }

        private void StopHovering()
        {
            hoverTimer.Stop();
            if (!isHovering)
                return;
            isHovering = false;
            RaiseEvent(new MouseEventArgs(Mouse.PrimaryDevice, Environment.TickCount) { RoutedEvent = MouseHoverStoppedEvent });
        }

        private void OnDocumentTextChanged(object sender, EventArgs e)
        {
            TextChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
