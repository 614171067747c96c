/*
 * Exception type that InputReaderBase throws, wrapping the failure raised while reading.
 */
using System;
using System.IO;

namespace GalriTia.GrfX.Framework.IO.InputReaders
{
    public class InputReaderException : IOException
    {
        internal InputReaderException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
