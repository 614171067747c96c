/*
 * Gives FreeImage writers that use only the plain OutputWriterSettings a non-generic base class to
 * derive from.
 */
using GalriTia.GrfX.Framework.IO.OutputWriters;

namespace GalriTia.GrfX.Framework.IO.FreeImage.OutputWriters
{
	public abstract class FreeImageOutputWriter : FreeImageOutputWriter<OutputWriterSettings>
	{
	}
}
