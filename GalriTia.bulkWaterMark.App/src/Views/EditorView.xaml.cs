/*
 * Code-behind for an editor control that hands its data context to a context menu when it opens,
 * opens an expressions editor on a layer's "Text" property, and shows an open-file dialog for an
 * image layer's file name.
 */
using System.Windows;
using System.Windows.Controls;
using GalriTia.Common.Base;
using GalriTia.Common.UI.FileDialog;
using GalriTia.GrfX.Framework.Composition;
using GalriTia.GrfX.Framework.UserControls;

namespace GalriTia.bulkWaterMark.App.Views
{
  public partial class EditorView : UserControl
  {
    public EditorView()
    {
      InitializeComponent();
    }

    private void ContextMenu_Opened(object sender, RoutedEventArgs e)
    {
      var contextMenu = sender as ContextMenu;
      // The menu gets the view's DataContext on each opening so its bindings resolve against the
      // editor's data.
      contextMenu.DataContext = DataContext;
      contextMenu.PlacementTarget = ProfileEditorControl;
    }

    private void ProfileEditorControl_OnExpressionPopupButtonClicked(object sender,
      ExpressionPopupButtonClickedEventArgs e)
    {
      // The window is looked up on each click so the expressions editor has the current owner.
      var window = Window.GetWindow(this);
      Windows.ExpressionsEditorWindow.Show(window, e.SelectedLayer, "Text");
    }

    /// <summary>
    /// Picks the selected image layer's file the way the layer does when it is added.
    /// </summary>
    private void ImageFileButton_OnClick(object sender, RoutedEventArgs e)
    {
      // The clicked element's DataContext must be an ImageLayer, or this cast throws.
      var imageLayer = (ImageLayer)((FrameworkElement)sender).DataContext;
      Singleton<FileDialogHelper>.Instance.ShowDialog(imageLayer, i => i.ImageFileName, FileDialogMode.Open, Window.GetWindow(this));
    }
  }
}
