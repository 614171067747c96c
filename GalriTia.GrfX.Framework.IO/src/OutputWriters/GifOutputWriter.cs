/*
 * Writes images as GIF through the base Image.Save path; the attribute marks this extension as
 * supporting transparency.
 */
using System.Drawing.Imaging;

namespace GalriTia.GrfX.Framework.IO.OutputWriters
{
	[System.Xml.Serialization.XmlType("GifOutputWriter")]
	[IOFileExtensions("gif", SupportsTransparency = true)]
	public class GifOutputWriter : ImageOutputWriter<OutputWriterSettings>
	{
		protected override ImageFormat ImageFormat => ImageFormat.Gif;
	}
}
