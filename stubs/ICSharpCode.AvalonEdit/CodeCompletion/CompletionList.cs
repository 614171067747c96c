// Stand-in for AvalonEdit's CompletionList (ICSharpCode.AvalonEdit.CodeCompletion): the entries of a completion
// window, each shown with its image and content and its description as tooltip, narrowed to those starting with
// the typed text.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ICSharpCode.AvalonEdit.CodeCompletion
{
    public class CompletionList : ListBox
    {
        private readonly ObservableCollection<ICompletionData> completionData = new ObservableCollection<ICompletionData>();

        public CompletionList()
        {
            ItemsSource = completionData;
            ItemTemplate = CreateItemTemplate();
            MaxHeight = 300;
            MouseDoubleClick += (sender, e) => RequestInsertion(e);
        }

        /// <summary>Raised when the selected entry is to be put into the document.</summary>
        public event EventHandler InsertionRequested;

        public IList<ICompletionData> CompletionData => completionData;

        public void RequestInsertion(EventArgs e)
        {
            InsertionRequested?.Invoke(this, e);
        }

        /// <summary>Shows the entries whose text starts with the typed text (all when it is empty) and selects the first.</summary>
        internal void SelectItem(string typedText)
        {
            Items.Filter = string.IsNullOrEmpty(typedText)
                ? (Predicate<object>)null
                : item => ((ICompletionData)item).Text.StartsWith(typedText, StringComparison.OrdinalIgnoreCase);
            SelectedIndex = Items.Count > 0 ? 0 : -1;
            if (SelectedItem != null)
                ScrollIntoView(SelectedItem);
        }

        private static DataTemplate CreateItemTemplate()
        {
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            panel.SetBinding(ToolTipProperty, new Binding("Description"));
            var image = new FrameworkElementFactory(typeof(Image));
            image.SetValue(Image.WidthProperty, 16.0);
            image.SetValue(Image.HeightProperty, 16.0);
            image.SetValue(Image.MarginProperty, new Thickness(0, 0, 4, 0));
            image.SetBinding(Image.SourceProperty, new Binding("Image"));
            var content = new FrameworkElementFactory(typeof(ContentPresenter));
            content.SetBinding(ContentPresenter.ContentProperty, new Binding("Content"));
            panel.AppendChild(image);
            panel.AppendChild(content);
            return new DataTemplate { VisualTree = panel };
        }
    }
}
