namespace GalriTia.GrfX.Framework.IO.InputReaders
{
    /// <summary>
    /// Input reader settings.
    /// </summary>
    public interface IInputReaderSettings
    {
        /// <summary>
        /// Gets a value indicating whether the image from the input
        /// reader should be autorotated using EXIF orientation data.
        /// </summary>
        bool AutoRotate { get; }
    }
}
