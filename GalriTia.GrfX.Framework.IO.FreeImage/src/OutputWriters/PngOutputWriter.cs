/*
 * Defines the serializable settings for PNG, TGA and TIFF output, and the FreeImage writers that
 * turn them into FREE_IMAGE_SAVE_FLAGS. Each writer names its format through ImageFormat, builds
 * one flag value from its settings in Write, and passes the bitmap, stream, format and flags to
 * FreeImage.SaveToStream, whose result goes to EnsureSaved. Settings values live behind
 * InitializeProperty, GetProperty and SetProperty under string keys, and each property reads and
 * writes the same key its constructor initializes.
 */
using System.Xml.Serialization;
using FreeImageAPI;
using GalriTia.GrfX.Framework.IO.OutputWriters;

namespace GalriTia.GrfX.Framework.IO.FreeImage.OutputWriters
{
    [XmlType("PngOutputWriterSettings")]
    public class PngOutputWriterSettings : OutputWriterSettings
    {
        public PngOutputWriterSettings()
        {
            // Defaults are the default zlib level and no interlacing.
            InitializeProperty("Compression", PngCompression.Default);
            InitializeProperty("Interlaced", false);
        }

        /// <summary>
        /// XmlSerializer writes an enum attribute as the member name, so this appears as
        /// Compression="Best" and not as a number.
        /// </summary>
        [XmlAttribute("Compression")]
        public PngCompression Compression
        {
            get { return GetProperty<PngCompression>("Compression"); }
            set { SetProperty(value, "Compression"); }
        }

        /// <summary>
        /// Serialized as "true" or "false".
        /// </summary>
        [XmlAttribute("Interlaced")]
        public bool Interlaced
        {
            get { return GetProperty<bool>("Interlaced"); }
            set { SetProperty(value, "Interlaced"); }
        }        
    }

    [XmlType("TgaOutputWriterSettings")]
    public class TgaOutputWriterSettings : OutputWriterSettings
    {
        public TgaOutputWriterSettings()
        {
            // TGA has only RLE or nothing, so Compression is a bool rather than a level.
            InitializeProperty("Compression", false);
        }

        /// <summary>
        /// This shares the attribute name with PNG's Compression but is a bool, so a TGA settings
        /// element holds Compression="true" instead of a level name.
        /// </summary>
        [XmlAttribute("Compression")]
        public bool Compression
        {
            get { return GetProperty<bool>("Compression"); }
            set { SetProperty(value, "Compression"); }
        }
    }

    /// <summary>
    /// This claims only the "tga" extension and sets neither SupportsMetadata nor
    /// SupportsTransparency.
    /// </summary>
    [IOFileExtensions(new[] { "tga" }), XmlType("TgaOutputWriter")]
    public class TgaOutputWriter : FreeImageOutputWriter<TgaOutputWriterSettings>
    {
        protected override FREE_IMAGE_FORMAT ImageFormat
        {
            get { return FREE_IMAGE_FORMAT.FIF_TARGA; }
        }

        // The settings are dereferenced with no null check, so a null settings object throws
        // before anything is saved.
        protected override void Write(FIBITMAP freeImageBitmap, System.IO.Stream outputStream, TgaOutputWriterSettings outputWriterSettings)
        {
            // true selects RLE; false saves uncompressed with default flags.
            EnsureSaved(FreeImageAPI.FreeImage.SaveToStream(freeImageBitmap, outputStream, ImageFormat,
                outputWriterSettings.Compression ? FREE_IMAGE_SAVE_FLAGS.TARGA_SAVE_RLE : FREE_IMAGE_SAVE_FLAGS.DEFAULT));
        }
    }

    [XmlType("TiffOutputWriterSettings")]
    public class TiffOutputWriterSettings : OutputWriterSettings
    {
        public TiffOutputWriterSettings()
        {
            InitializeProperty("Compression", TiffCompression.Default);
            // Defaults are the library's default TIFF compression and RGB output.
            InitializeProperty("CMYK", false);
        }

        [XmlAttribute("Compression")]
        public TiffCompression Compression
        {
            get { return GetProperty<TiffCompression>("Compression"); }
            set { SetProperty(value, "Compression"); }
        }

        [XmlAttribute("CMYK")]
        public bool CMYK
        {
            get { return GetProperty<bool>("CMYK"); }
            set { SetProperty(value, "CMYK"); }
        }
    }

    /// <summary>
    /// Of the three writers here, only PNG sets SupportsTransparency, and it does not set
    /// SupportsMetadata.
    /// </summary>
    [IOFileExtensions(new[] { "png" }, SupportsTransparency = true), XmlType("PngOutputWriter")]
    public class PngOutputWriter : FreeImageOutputWriter<PngOutputWriterSettings>
    {
        protected override FREE_IMAGE_FORMAT ImageFormat
        {
            get { return FREE_IMAGE_FORMAT.FIF_PNG; }
        }

        // Example: Compression Best with Interlaced true gives PNG_Z_BEST_COMPRESSION |
        // PNG_INTERLACED. As with TGA, the settings must be non-null.
        protected override void Write(FIBITMAP freeImageBitmap, System.IO.Stream outputStream, PngOutputWriterSettings outputWriterSettings)
        {
            // The compression level comes first, and interlacing is ORed on top, so the two
            // combine in one flag value.
            FREE_IMAGE_SAVE_FLAGS saveFlags = MapCompressionFlags(outputWriterSettings);

            if (outputWriterSettings.Interlaced)
            {
                saveFlags |= FREE_IMAGE_SAVE_FLAGS.PNG_INTERLACED;
            }

            EnsureSaved(FreeImageAPI.FreeImage.SaveToStream(freeImageBitmap, outputStream, ImageFormat, saveFlags));
        }

        // Maps each PngCompression to its zlib level flag. A value outside the listed cases gets
        // the default level, the same as PngCompression.Default.
        private FREE_IMAGE_SAVE_FLAGS MapCompressionFlags(PngOutputWriterSettings outputWriterSettings)
        {
            // Each case returns at once, so control reaches the code after the switch only for a
            // value that matches no listed member, such as an int cast to PngCompression.
            switch (outputWriterSettings.Compression)
            {
                case PngCompression.Default:
                    return FREE_IMAGE_SAVE_FLAGS.PNG_Z_DEFAULT_COMPRESSION;
                case PngCompression.Best:
                    return FREE_IMAGE_SAVE_FLAGS.PNG_Z_BEST_COMPRESSION;
                case PngCompression.BestSpeed:
                    return FREE_IMAGE_SAVE_FLAGS.PNG_Z_BEST_SPEED;
                case PngCompression.None:
                    return FREE_IMAGE_SAVE_FLAGS.PNG_Z_NO_COMPRESSION;
            }

            // This fallback keeps an unknown value from giving zero flags, so it is saved like
            // Default.
            return FREE_IMAGE_SAVE_FLAGS.PNG_Z_DEFAULT_COMPRESSION;
        }
    }

    /// <summary>
    /// Both "tif" and "tiff" map to this one writer.
    /// </summary>
    [IOFileExtensions(new[] { "tif", "tiff" }, SupportsMetadata = true), XmlType("TiffOutputWriter")]
    public class TiffOutputWriter : FreeImageOutputWriter<TiffOutputWriterSettings>
    {
        protected override FREE_IMAGE_FORMAT ImageFormat
        {
            get { return FREE_IMAGE_FORMAT.FIF_TIFF; }
        }

        // Example: Compression LZW with CMYK true gives TIFF_LZW | TIFF_CMYK. The settings must be
        // non-null.
        protected override void Write(FIBITMAP freeImageBitmap, System.IO.Stream outputStream, TiffOutputWriterSettings outputWriterSettings)
        {
            // The CMYK flag is ORed onto the chosen compression, so any compression can be
            // combined with CMYK output.
            FREE_IMAGE_SAVE_FLAGS saveFlags = MapCompressionFlags(outputWriterSettings);

            if (outputWriterSettings.CMYK)
            {
                saveFlags |= FREE_IMAGE_SAVE_FLAGS.TIFF_CMYK;
            }

            EnsureSaved(FreeImageAPI.FreeImage.SaveToStream(freeImageBitmap, outputStream, ImageFormat, saveFlags));
        }

        // Maps each TiffCompression to its TIFF save flag. Default and any value outside the
        // listed cases both give FREE_IMAGE_SAVE_FLAGS.DEFAULT.
        private FREE_IMAGE_SAVE_FLAGS MapCompressionFlags(TiffOutputWriterSettings outputWriterSettings)
        {
            switch(outputWriterSettings.Compression)
            {
                // Default maps to the generic DEFAULT flag and not to a TIFF-specific flag, so
                // FreeImage makes the choice.
                case TiffCompression.Default:
                    return FREE_IMAGE_SAVE_FLAGS.DEFAULT;
                case TiffCompression.AdobeDeflate:
                    return FREE_IMAGE_SAVE_FLAGS.TIFF_ADOBE_DEFLATE;
                case TiffCompression.Deflate:
                    return FREE_IMAGE_SAVE_FLAGS.TIFF_DEFLATE;
                case TiffCompression.JPEG:
                    return FREE_IMAGE_SAVE_FLAGS.TIFF_JPEG;
                case TiffCompression.LZW:
                    return FREE_IMAGE_SAVE_FLAGS.TIFF_LZW;
                case TiffCompression.None:
                    return FREE_IMAGE_SAVE_FLAGS.TIFF_NONE;
                case TiffCompression.Packbits:
                    return FREE_IMAGE_SAVE_FLAGS.TIFF_PACKBITS;
            }

            // This catches TiffCompression values outside the listed cases, so they are saved the
            // same way as Default.
            return FREE_IMAGE_SAVE_FLAGS.DEFAULT;
        }
    }
}
