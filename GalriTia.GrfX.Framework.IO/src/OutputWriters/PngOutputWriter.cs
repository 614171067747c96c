/*
 * Writes images as PNG through the base Image.Save path; the attribute marks this extension as
 * supporting transparency.
 */
using System.Drawing.Imaging;

namespace GalriTia.GrfX.Framework.IO.OutputWriters
{
	[System.Xml.Serialization.XmlType("PngOutputWriter")]
	[IOFileExtensions("png", SupportsTransparency = true)]
	public class PngOutputWriter : ImageOutputWriter<OutputWriterSettings>
	{
		protected override ImageFormat ImageFormat => ImageFormat.Png;
	}
}
