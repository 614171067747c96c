/*
 * Closes the generic ImageOutputWriter<T> over OutputWriterSettings, giving subclasses a
 * non-generic base with the same name.
 */
using GalriTia.Common;
using GalriTia.GrfX.Framework.IO.OutputWriters;

namespace GalriTia.GrfX.Framework.IO.OutputWriters
{
    public abstract class ImageOutputWriter : ImageOutputWriter<OutputWriterSettings>
    {
        /// <summary>
        /// Protected, so only derived writers can create instances.
        /// </summary>
        protected ImageOutputWriter()
        {
        }
    }
}
