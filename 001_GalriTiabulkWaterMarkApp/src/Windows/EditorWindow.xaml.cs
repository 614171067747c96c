using GalriTia.bulkWaterMark.App.ViewModels;
using GalriTia.bulkWaterMark.Core.Composition;
using GalriTia.Common.UI.Base;

namespace GalriTia.bulkWaterMark.App.Windows
{
    /// <summary>
    /// The profile editor; its EditorViewModel decides on closing and sets the dialog result.
    /// </summary>
    [WindowSettings(Id = "Editor")]
    public partial class EditorWindow : WindowBase
    {
        public EditorWindow(WatermarkProfile profile)
        {
            InitializeComponent();
            DataContext = new EditorViewModel(profile);
        }
    }
}
