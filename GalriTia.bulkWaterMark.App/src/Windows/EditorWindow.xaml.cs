using GalriTia.bulkWaterMark.App.Helpers;
using GalriTia.bulkWaterMark.App.ViewModels;
using GalriTia.bulkWaterMark.Core.Composition;
using GalriTia.Common.Base;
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
            // The help window follows this window while it is open, and tutorial steps see it as current.
            Singleton<HelpWindowHelper>.Instance.Register(this, "HELP_PROFILEEDITOR_PAGE");
        }
    }
}
