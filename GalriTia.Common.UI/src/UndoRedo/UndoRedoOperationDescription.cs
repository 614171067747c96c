namespace GalriTia.Common.UI.UndoRedo
{
    /// <summary>
    /// Describes one undo step.
    /// </summary>
    public class UndoRedoOperationDescription
    {
        public UndoRedoOperationDescription(string description)
        {
            Description = description;
        }

        public string Description { get; private set; }
    }
}
