using System.Windows;
using GalriTia.bulkWaterMark.App.Helpers;
using GalriTia.bulkWaterMark.App.ViewModels;
using GalriTia.GrfX.Framework.Composition;
using GalriTia.Common.Base;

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
            // The help window follows this window while it is open, and tutorial steps see it as current.
            Singleton<HelpWindowHelper>.Instance.Register(this, "HELP_PROFILEEDITOR_EXPRESSIONS_PAGE");
        }

        public static bool? Show(Window owner, Layer layer, string propertyName)
        {
            return new ExpressionsEditorWindow(layer, propertyName) { Owner = owner }.ShowDialog();
        }
    }
}
