using System.Windows.Controls;
using GalriTia.bulkWaterMark.App.UserControls;

namespace GalriTia.bulkWaterMark.App.Views
{
  /// <summary>
  /// Interaction logic for PreviewView.xaml.
  /// </summary>
  public partial class PreviewView : UserControl
  {
    #region Constructors and Destructors

    /// <summary>
    /// Initializes a new instance of the <see cref="PreviewView"/> class.
    /// </summary>
    public PreviewView()
    {
      this.InitializeComponent();

      // Runs before the view is in a visual tree, and UIElement.Focus returns false there, so
      // focus is only taken if the control is already focusable and attached.
      this.Focus();
    }

    #endregion

    /// <summary>
    /// Gets the preview image viewer control.
    /// </summary>
    public PreviewImageViewerControl PreviewImageViewerControl
    {
      get
      {
        // Exposes the viewer named in XAML so other parts of the tool can change how the preview
        // is shown.
        return this.ImageViewerControl;
      }
    }
  }
}
