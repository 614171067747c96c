/*
 * Declares a FreeImageOutputWriter for the "hdr" extension whose only override picks which
 * FreeImage format is written.
 */
using GalriTia.GrfX.Framework.PlugIns.IO;
using GalriTia.GrfX.Framework.IO.FreeImage.PlugIns.OutputWriters;

using System.Xml.Serialization;
using GalriTia.Common.PlugIn;
using FreeImageAPI;

namespace GalriTia.GrfX.Framework.IO.FreeImage.OutputWriters
{
    [XmlType("HdrOutputWriter")]
    [IOFileExtensions("hdr")]
    public class HdrOutputWriter : FreeImageOutputWriter
    {
        /// <summary>
        /// FIF_HDR is FreeImage's identifier for the Radiance HDR format.
        /// </summary>
        protected override FREE_IMAGE_FORMAT ImageFormat { get { return FREE_IMAGE_FORMAT.FIF_HDR; } }
    }
}
