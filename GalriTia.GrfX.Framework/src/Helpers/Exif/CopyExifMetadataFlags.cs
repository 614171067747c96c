namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    /// <summary>
    /// Options of CopyExifMetadataHelper.CopyMetadata.
    /// </summary>
    public class CopyExifMetadataFlags
    {
        /// <summary>
        /// Tags left out of the copy; null copies every tag.
        /// </summary>
        public ExifTag[] TagsToIgnore { get; set; }

        /// <summary>
        /// When above 0, XResolution and YResolution are set to this many dots per inch.
        /// </summary>
        public int Resolution { get; set; }
    }
}
