using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace GalriTia.GrfX.Framework.IO.OutputWriters
{
	[IOFileExtensions("emf")]
	[System.Xml.Serialization.XmlType("EmfOutputWriter")]
	public class EmfOutputWriter : ImageOutputWriter<OutputWriterSettings>
	{
		protected override ImageFormat ImageFormat => ImageFormat.Emf;

		protected override void OnWrite(Image image, Stream outputStream, OutputWriterSettings outputWriterSettings)
		{
			using (Graphics graphics = Graphics.FromImage(image))
			{
				// The image's device context serves only as the reference for creating the
				// metafile, which records straight into the output stream.
				IntPtr hdc = graphics.GetHdc();
				using (Metafile metafile = new Metafile(outputStream, hdc, EmfType.EmfOnly))
				{
					graphics.ReleaseHdc(hdc);
					using (Graphics metafileGraphics = Graphics.FromImage(metafile))
					{
						metafileGraphics.DrawImage(image, 0, 0);
					}
				}
			}
		}
	}
}
