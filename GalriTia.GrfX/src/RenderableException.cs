using System;

namespace GalriTia.GrfX
{
    /// <summary>
    /// The numeric values increase with severity, so levels can be compared, for example Error &gt;
    /// Warning.
    /// </summary>
    public enum RenderableExceptionType
    {
        Error = 2,
        Warning = 1,
        Information = 0
    }

    public class RenderableException : Exception
    {
        private RenderableExceptionType _type;

        // Summary:
        //     Initializes a new instance of the GalriTia.GrfX.RenderableException class with a specified error
        //     message and a reference to the inner exception that is the cause of this exception.
        //
        // Parameters:
        //   message:
        //     The error message that explains the reason for the exception.
        //
        //   innerException:
        //     The exception that is the cause of the current exception, or a null reference (Nothing
        //     in Visual Basic) if no inner exception is specified.

        // Errors
        public RenderableException(string message, Exception innerException)
            : base(message, innerException)
        {
            // The inner-exception overload is always an Error. Use the other constructor for lower
            // severities.
            _type = RenderableExceptionType.Error;
        }

        // Summary:
        //     Initializes a new instance of the GalriTia.GrfX.RenderableException class with a specified error
        //     message.
        //
        // Parameters:
        //   message:
        //     The message that describes the error.
        public RenderableException(string message, RenderableExceptionType type)
            : base(message)
        {
            _type = type;
        }

        public RenderableExceptionType Type
        {
            get { return _type; }
        }
    }
}
