/*
 * Read-only WPF icon and display name; ILayerPlugIn extends this contract.
 */
namespace GalriTia.GrfX.Framework.Composition.Interfaces
{
    using System.Windows.Media;

    public interface IProfileEditorCompositionObjectInfo
    {
        ImageSource IconImageSource { get; }

        string DisplayName { get; }
    }
}
