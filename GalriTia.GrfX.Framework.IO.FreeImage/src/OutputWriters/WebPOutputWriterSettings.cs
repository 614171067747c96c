/*
 * Provides an XML-serializable webp settings type that inherits all compression options as they
 * are.
 */
using System.Xml.Serialization;

namespace GalriTia.GrfX.Framework.IO.FreeImage.OutputWriters
{
	[XmlType(TypeName = "WebPOutputWriterSettings")]
	public class WebPOutputWriterSettings : CompressionOutputWriterSettings
	{
	}
}
