/*
 * Layer adding modes with explicit values: origin 0, click 1, drag 2.
 */
namespace GalriTia.GrfX.Framework.UserControls
{
    public enum LayerAddedToProfileEditorMode
    {
        AddAtPointOfOrigin = 0,

        AddOnClick = 1,

        AddOnDrag = 2
    }
}
