/*
 * Writes images as BMP through the base Image.Save path; this class only chooses the format.
 */
using System.Drawing.Imaging;

namespace GalriTia.GrfX.Framework.IO.OutputWriters
{
	[System.Xml.Serialization.XmlType("BitmapOutputWriter")]
	[IOFileExtensions("bmp")]
	public class BitmapOutputWriter : ImageOutputWriter<OutputWriterSettings>
	{
		protected override ImageFormat ImageFormat => ImageFormat.Bmp;
	}
}
