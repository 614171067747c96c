namespace GalriTia.GrfX.Framework.Expressions
{
    /// <summary>
    /// Tell type of the <see cref="ExpressionException"/>. If its a warning or an
    /// unrecoverable error.
    /// </summary>
    public enum ExpressionExceptionType
    {
        /// <summary>
        /// Log only, no user interaction.
        /// </summary>
        Warning,

        /// <summary>
        /// Log and user interaction. Makes the image unrenderable. Has to fix to render image.
        /// </summary>
        Error,

        /// <summary>
        /// For internal use only, not found in the editor. Not for extensions.
        /// </summary>
        Info
    }
}
