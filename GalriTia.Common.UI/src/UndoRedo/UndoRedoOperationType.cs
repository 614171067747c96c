namespace GalriTia.Common.UI.UndoRedo
{
    /// <summary>
    /// Kind of change recorded: a property value, or an added or removed item.
    /// </summary>
    public enum UndoRedoOperationType
    {
        Property,
        Add,
        Remove
    }
}
