using System.Windows;
using System.Windows.Controls;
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
      contextMenu.DataContext = DataContext;
      contextMenu.PlacementTarget = ProfileEditorControl;
    }

    private void ProfileEditorControl_OnExpressionPopupButtonClicked(object sender,
      ExpressionPopupButtonClickedEventArgs e)
    {
      var window = Window.GetWindow(this);
      Windows.ExpressionsEditorWindow.Show(window, e.SelectedLayer, "Text");
    }
  }
}
