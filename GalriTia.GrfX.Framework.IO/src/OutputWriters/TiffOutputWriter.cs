/*
 * Writes images as TIFF through the base Image.Save path, registered under both the tif and tiff
 * extensions.
 */
using System.Drawing.Imaging;

namespace GalriTia.GrfX.Framework.IO.OutputWriters
{
	[IOFileExtensions("tif", "tiff")]
	[System.Xml.Serialization.XmlType("TiffOutputWriter")]
	public class TiffOutputWriter : ImageOutputWriter<OutputWriterSettings>
	{
		protected override ImageFormat ImageFormat => ImageFormat.Tiff;
	}
}
