/*
 * Exception type that output writers throw, wrapping the failure raised while writing.
 */
using System;
using System.IO;

namespace GalriTia.GrfX.Framework.IO.OutputWriters
{
    public class OutputWriterException : IOException
    {
        internal OutputWriterException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
