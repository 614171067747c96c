namespace GalriTia.GrfX.Framework.Expressions.WebService
{
    /// <summary>
    /// Ok is 0, so an uninitialised state reads as Ok; keep member order.
    /// </summary>
    public enum ExpressionResponseState
    {
        Ok,

        Error,

        IllegalLicense,

        /// <summary>
        /// user has no valid license
        /// </summary>
        NoLicense
    }
}
