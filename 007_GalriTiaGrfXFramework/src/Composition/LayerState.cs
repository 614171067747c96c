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

        Cancelled,

        /// <summary>
        /// Not being added: the layer can be picked from the editor's tool bar.
        /// </summary>
        Available,

        /// <summary>
        /// Placed on the profile and shown.
        /// </summary>
        Visible
    };
}
