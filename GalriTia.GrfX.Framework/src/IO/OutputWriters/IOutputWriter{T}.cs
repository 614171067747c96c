/*
 * Adds a Write overload typed to T. With in variance, a writer built for base settings can serve
 * derived settings.
 */
using System.Drawing;
using System.IO;

namespace GalriTia.GrfX.Framework.IO.OutputWriters
{
    public interface IOutputWriter<in T> : IOutputWriter
        where T : OutputWriterSettings
    {
        void Write(Image image, Stream outputStream, T outputWriterSettings);
    }
}
