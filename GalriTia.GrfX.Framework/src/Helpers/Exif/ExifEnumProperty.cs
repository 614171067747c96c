namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    /// <summary>
    /// A tag whose value is one of the enums of this namespace, e.g. GPSLatitudeRef.
    /// </summary>
    public class ExifEnumProperty<T> : ExifProperty
    {
        internal ExifEnumProperty(ExifTag tag, T value, string text) : base(tag, value, text)
        {
        }

        public new T Value
        {
            get { return (T) base.Value; }
        }
    }
}
