/*
 * Lists the TIFF compression choices, each tagged with a Description key and an XmlEnum name that
 * sets the text written to and read from XML.
 */
using System.Xml.Serialization;
using FreeImageAPI;

namespace GalriTia.GrfX.Framework.IO.FreeImage.OutputWriters {
	public enum TiffCompression {
		[System.ComponentModel.Description("IO.TIFF.Compression.Default")]
		[XmlEnum("Default")]
		Default,
		[XmlEnum("Packbits")]
		[System.ComponentModel.Description("IO.TIFF.Compression.Packbits")]
		Packbits,
		[System.ComponentModel.Description("IO.TIFF.Compression.Deflate")]
		[XmlEnum("Deflate")]
		Deflate,
		[System.ComponentModel.Description("IO.TIFF.Compression.AdobeDeflate")]
		[XmlEnum("AdobeDeflate")]
		AdobeDeflate,
		[System.ComponentModel.Description("IO.TIFF.Compression.LZW")]
		[XmlEnum("LZW")]
		LZW,
		[System.ComponentModel.Description("IO.TIFF.Compression.JPEG")]
		[XmlEnum("JPEG")]
		JPEG,
		/// <summary>
		/// Serialized as NoCompression rather than None, so XML that says None will not parse into
		/// this member.
		/// </summary>
		[XmlEnum("NoCompression")]
		[System.ComponentModel.Description("IO.TIFF.Compression.None")]
		None
	}
}
