namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    /// <summary>
    /// One EXIF tag of an image file. Name is the ExifTag member name; ToString gives the display
    /// text, e.g. "1/200 sec" for an exposure time.
    /// </summary>
    public class ExifProperty
    {
        private readonly string _text;

        internal ExifProperty(ExifTag tag, object value, string text)
        {
            Name = tag.ToString();
            Value = value;
            _text = text;
        }

        public string Name { get; private set; }

        public object Value { get; private set; }

        public override string ToString()
        {
            return _text ?? Value.ToString();
        }
    }
}
