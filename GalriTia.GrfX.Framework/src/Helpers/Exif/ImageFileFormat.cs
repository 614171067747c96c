namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    /// <summary>
    /// File format of an image.
    /// </summary>
    internal enum ImageFileFormat
    {
        /// <summary>
        /// Unknown file format.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// JPEG format.
        /// </summary>
        JPEG = 1,

        /// <summary>
        /// Tiff format.
        /// </summary>
        TIFF = 2
    };
}
