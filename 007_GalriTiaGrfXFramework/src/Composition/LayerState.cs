namespace GalriTia.GrfX.Framework.Composition
{
    /// <summary>
    /// No explicit values, so members number 0 to 3 in declared order; reordering changes them.
    /// </summary>
    public enum LayerState
    {
        Added,

        Dragging,

        Inserted,

        Cancelled
    };
}
