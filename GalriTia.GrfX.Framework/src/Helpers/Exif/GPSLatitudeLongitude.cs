using MetadataExtractor;

namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    /// <summary>
    /// A GPS latitude or longitude: three rationals for degrees, minutes and seconds, always
    /// positive; the hemisphere is in the matching reference tag.
    /// </summary>
    public class GPSLatitudeLongitude : ExifProperty
    {
        private readonly Rational[] _values;

        internal GPSLatitudeLongitude(ExifTag tag, Rational[] values, string text) : base(tag, text, text)
        {
            _values = values;
        }

        public Rational Degrees
        {
            get { return _values[0]; }
        }

        public Rational Minutes
        {
            get { return _values[1]; }
        }

        public Rational Seconds
        {
            get { return _values[2]; }
        }
    }
}
