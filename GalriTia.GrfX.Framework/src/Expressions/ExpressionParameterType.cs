namespace GalriTia.GrfX.Framework.Expressions
{
    /// <summary>
    /// Any is 0 and thus the default; members are numbered by position.
    /// </summary>
    public enum ExpressionParameterType
    {
        Any,

        Text,

        Number,

        /// <summary>
        /// The names that the expressions of other assemblies use.
        /// </summary>
        String = Text,

        Integer = Number
    }
}
