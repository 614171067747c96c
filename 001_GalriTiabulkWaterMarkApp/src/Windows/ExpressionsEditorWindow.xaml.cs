using System.Windows;
using GalriTia.bulkWaterMark.App.ViewModels;
using GalriTia.GrfX.Framework.Composition;

namespace GalriTia.bulkWaterMark.App.Windows
{
    /// <summary>
    /// Edits one property of a layer as an expression; OK closes it with a true result.
    /// </summary>
    public partial class ExpressionsEditorWindow : Window
    {
        public ExpressionsEditorWindow(Layer layer, string propertyName)
        {
            InitializeComponent();
            DataContext = new ExpressionsEditorViewModel(layer, propertyName);
        }

        public static bool? Show(Window owner, Layer layer, string propertyName)
        {
            return new ExpressionsEditorWindow(layer, propertyName) { Owner = owner }.ShowDialog();
        }
    }
}
