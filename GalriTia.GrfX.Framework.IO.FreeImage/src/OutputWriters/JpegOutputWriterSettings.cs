/*
 * Exposes an XML-serializable settings type for JPEG output that inherits every compression option
 * unchanged.
 */
using System.Xml.Serialization;
using FreeImageAPI;

namespace GalriTia.GrfX.Framework.IO.FreeImage.OutputWriters
{
	[XmlType(TypeName = "JpegOutputWriterSettings")]
	public class JpegOutputWriterSettings : CompressionOutputWriterSettings
	{
	}
}
