namespace GalriTia.GrfX.Framework.Expressions
{
    using System;

    /// <summary>
    /// Error raised while parsing or resolving an expression; StartIndex and Length mark the token
    /// in the source and stay 0 when no position is known.
    /// </summary>
    public class ExpressionException : Exception
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ExpressionException class.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="type">Exception type.</param>
        /// <param name="errorCode">Exception base code.</param>
        public ExpressionException(string message, ExpressionExceptionType type = ExpressionExceptionType.Error, int? errorCode = null)
            : base(message)
        {
            this.Type = type;
            this.ErrorCode = errorCode;
        }

        /// <summary>
        /// Initializes a new instance of the ExpressionException class.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="innerException">Inner exception.</param>
        /// <param name="type">Exception type.</param>
        /// <param name="errorCode">Exception base code.</param>
        public ExpressionException(string message, Exception innerException, ExpressionExceptionType type = ExpressionExceptionType.Error, int? errorCode = null)
            : base(message, innerException)
        {
            this.Type = type;
            this.ErrorCode = errorCode;
        }

        /// <summary>
        /// Initializes a new instance of the ExpressionException class.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="startIndex">Start index in source.</param>
        /// <param name="length">Length of token in source.</param>
        /// <param name="type">Exception type.</param>
        /// <param name="errorCode">Exception base code.</param>
        internal ExpressionException(string message, int startIndex, int length, ExpressionExceptionType type = ExpressionExceptionType.Error, int? errorCode = null)
            : base(message)
        {
            // The positional constructors are internal, so only this assembly can attach a source
            // position.
            this.Type = type;
            this.StartIndex = startIndex;
            this.Length = length;
            this.ErrorCode = errorCode;
        }

        /// <summary>
        /// Initializes a new instance of the ExpressionException class.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="innerException">Inner exception.</param>
        /// <param name="startIndex">Start index in source.</param>
        /// <param name="length">Length of token in source.</param>
        /// <param name="type">Exception type.</param>
        /// <param name="errorCode">Exception base code.</param>
        internal ExpressionException(string message, Exception innerException, int startIndex, int length, ExpressionExceptionType type = ExpressionExceptionType.Error, int? errorCode = null)
            : base(message, innerException)
        {
            this.Type = type;
            this.StartIndex = startIndex;
            this.Length = length;
            this.ErrorCode = errorCode;
        }
        #endregion Constructor

        #region Methods

        /// <summary>
        /// Sets the index in source and length of token.
        /// </summary>
        /// <param name="startIndex">Start index in source.</param>
        /// <param name="length">Length of token in source.</param>
        internal void SetStartIndexLength(int startIndex, int length)
        {
            // Lets a position be set on an exception raised deeper down, once the failing token is
            // known.
            this.StartIndex = startIndex;
            this.Length = length;
        }
        #endregion Methods

        #region Properties

        /// <summary>
        /// Gets the type of the exception.
        /// </summary>
        /// <value>Type of the exception.</value>
        public ExpressionExceptionType Type { get; private set; }

        /// <summary>
        /// Gets the index in source where error occured.
        /// </summary>
        /// <value>Index in source.</value>
        public int StartIndex { get; private set; }

        /// <summary>
        /// Gets the length of token where error occured.
        /// </summary>
        /// <value>Length of token in source.</value>
        public int Length { get; private set; }

        /// <summary>
        /// Gets the error code for the exception.
        /// </summary>
        /// <value>Error code.</value>
        public int? ErrorCode { get; private set; }
        #endregion Properties
    }
}
