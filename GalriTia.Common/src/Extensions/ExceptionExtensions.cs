using System;
using System.Text;

namespace GalriTia.Common.Extensions
{
    public static class ExceptionExtensions
    {
        /// <summary>
        /// Type, message and stack trace of the exception and of each inner exception, outermost
        /// first.
        /// </summary>
        public static string CreateExceptionString(this Exception exception)
        {
            var builder = new StringBuilder();
            for (var ex = exception; ex != null; ex = ex.InnerException)
            {
                if (ex != exception)
                    builder.AppendLine("--- Inner exception ---");
                builder.AppendLine(string.Format("{0}: {1}", ex.GetType().FullName, ex.Message));
                builder.AppendLine(ex.StackTrace);
            }
            return builder.ToString();
        }
    }
}
