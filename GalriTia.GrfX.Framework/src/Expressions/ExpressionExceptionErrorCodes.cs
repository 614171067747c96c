namespace GalriTia.GrfX.Framework.Expressions
{
    using GalriTia.Common.Base;

    /// <summary>
    /// Error codes for when a exception of type <see cref="ExpressionException"/>
    /// is thrown.
    /// </summary>
    public static class ExpressionExceptionErrorCodes
    {
        /// <summary>
        /// No preview image was set before the first expression was evaluated.
        /// </summary>
        public const int NoPreviewImageSet = 1;

        /// <summary>
        /// The context settings are incorrect.
        /// </summary>
        public const int ContextSettingsIncorrect = 2;
    }
}
