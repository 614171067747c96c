/*
 * Lists the PNG compression choices, each with a Description key and an XmlEnum name matching its
 * identifier for XML serialization.
 */
using System.Xml.Serialization;
using FreeImageAPI;

namespace GalriTia.GrfX.Framework.IO.FreeImage.OutputWriters {
	public enum PngCompression {
		[System.ComponentModel.Description("IO.PNG.Compression.Default")]
		[XmlEnum("Default")]
		Default,
		[XmlEnum("Best")]
		[System.ComponentModel.Description("IO.PNG.Compression.Best")]
		Best,
		[XmlEnum("BestSpeed")]
		[System.ComponentModel.Description("IO.PNG.Compression.BestSpeed")]
		BestSpeed,
		[System.ComponentModel.Description("IO.PNG.Compression.None")]
		[XmlEnum("None")]
		None
	}
}
