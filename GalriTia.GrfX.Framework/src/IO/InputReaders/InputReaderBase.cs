/*
 * Base for image readers. Both public Read overloads route into the subclass's OnRead, and any
 * exception it throws is rethrown as InputReaderException.
 */
using System;
using System.Drawing;
using System.IO;

namespace GalriTia.GrfX.Framework.IO.InputReaders
{
    public abstract class InputReaderBase : InputOutputBase, IInputReader
    {
        protected abstract Bitmap OnRead(Stream inputStream, IInputReaderSettings inputReaderSettings);

        public Bitmap Read(Stream inputStream)
        {
            // OnRead receives null settings here, so implementations must handle a missing
            // settings object.
            return InternalOnRead(inputStream, null);
        }

        public Bitmap Read(Stream inputStream, IInputReaderSettings inputReaderSettings)
        {
            return InternalOnRead(inputStream, inputReaderSettings);
        }

        /// <summary>
        /// Every exception, including an InputReaderException thrown by OnRead, is wrapped once
        /// more, and the original is kept as the inner exception.
        /// </summary>
        private Bitmap InternalOnRead(Stream inputStream, IInputReaderSettings inputReaderSettings)
        {
            try
            {
                return OnRead(inputStream, inputReaderSettings);
            }
            catch (Exception ex)
            {
                throw new InputReaderException("Error while reading input stream.", ex);
            }
        }

        protected InputReaderBase()
            : base()
        {
        }
    }
}
