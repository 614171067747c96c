/*
 * Settings for JPEG output that add one integer, Compression, which is kept in the base property
 * store under that name, serialized as an XML attribute, and starts at 80.
 */
namespace GalriTia.GrfX.Framework.IO.OutputWriters
{
	[System.Xml.Serialization.XmlType("JpegOutputWriterSettings")]
	public class JpegOutputWriterSettings : OutputWriterSettings
	{
		[System.Xml.Serialization.XmlAttribute("Compression")]
		public int Compression
		{
			get
			{
				return GetProperty<int>("Compression");
			}
			set
			{
				SetProperty(value, "Compression");
			}
		}

		public JpegOutputWriterSettings()
		{
			InitializeProperty("Compression", 80);
		}
	}
}
