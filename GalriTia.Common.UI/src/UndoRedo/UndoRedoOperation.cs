namespace GalriTia.Common.UI.UndoRedo
{
    /// <summary>
    /// Callback that receives the undo data; contravariant, so a handler for a base type fits.
    /// </summary>
    public delegate void UndoRedoOperation<in T>(T undoData);
}
