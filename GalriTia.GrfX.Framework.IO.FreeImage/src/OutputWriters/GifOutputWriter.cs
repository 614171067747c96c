/*
 * Writes gif files through FreeImage by supplying FIF_GIF as the save format. Its extension
 * attribute declares that this output supports transparency.
 */
using System.Xml.Serialization;
using FreeImageAPI;

namespace GalriTia.GrfX.Framework.IO.FreeImage.OutputWriters
{
	[IOFileExtensions("gif", SupportsTransparency = true)]
	[XmlType(TypeName = "GifOutputWriter")]
	public class GifOutputWriter : FreeImageOutputWriter
	{
		#region Properties (1)

		// Protected Properties (1) 

		protected override FREE_IMAGE_FORMAT ImageFormat { get { return FREE_IMAGE_FORMAT.FIF_GIF; } }

		#endregion Properties
	}
}
