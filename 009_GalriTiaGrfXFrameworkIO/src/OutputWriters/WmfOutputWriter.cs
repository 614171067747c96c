using System.Drawing.Imaging;
using System.Xml.Serialization;

namespace GalriTia.GrfX.Framework.IO.OutputWriters
{
    /// <summary>
    /// Implements an output writer object to write Metafile (WMF) files.
    /// Describes output parameters applied to write a graphics document as a Metafile format file. 
    /// </summary>
    [XmlType("WmfOutputWriter")]
    [IOFileExtensions("wmf")]
    public class WmfOutputWriter : ImageOutputWriter
    {
        /// <summary>
        /// Supplies the GDI+ format the base image writer saves with; only this and the "wmf"
        /// extension attribute distinguish this writer.
        /// </summary>
        protected override ImageFormat ImageFormat
        {
            get { return ImageFormat.Wmf; }
        }
    }

}
