using System.Drawing;
using System.IO;

namespace GalriTia.GrfX.Framework.IO.InputReaders
{
    /// <summary>
    /// Generic input reader plug-in.
    /// </summary>
    public interface IInputReader : IInputOutput
    {
        /// <summary>
        /// Reads an image input format and returns a <see cref="Bitmap"/> of it.
        /// </summary>
        /// <param name="inputStream">Stream to read from.</param>
        /// <returns>Returns the input image.</returns>
        Bitmap Read(Stream inputStream);

        /// <summary>
        /// Reads an image input format and returns a <see cref="Bitmap"/> of it using
        /// custom <paramref name="inputReaderSettings"/>.
        /// </summary>
        /// <param name="inputStream">Stream to read from.</param>
        /// <param name="inputReaderSettings">Input reader settings.</param>
        /// <returns>Returns the input image.</returns>
        Bitmap Read(Stream inputStream, IInputReaderSettings inputReaderSettings);
    }
}
