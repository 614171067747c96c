namespace GalriTia.GrfX.Framework.Composition
{
    /// <summary>
    /// Members number 0 to 4 in declared order (reordering changes them); Visible is Available.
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
        /// Placed on the profile and shown: the settled state, so the same value as Available (a
        /// new layer can be added only while every layer is Available).
        /// </summary>
        Visible = Available
    };
}
