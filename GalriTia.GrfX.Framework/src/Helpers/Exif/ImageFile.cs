using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using MetadataExtractor;
using MetadataExtractor.Formats.Exif;
using Directory = MetadataExtractor.Directory;

namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    /// <summary>
    /// The EXIF tags of an image file, read through MetadataExtractor. The zeroth, EXIF, GPS,
    /// interoperability and first IFD become groups 1 to 5 of ExifTag; tags ExifTag does not name
    /// are left out.
    /// </summary>
    public class ImageFile
    {
        private ImageFile()
        {
            Properties = new Dictionary<ExifTag, ExifProperty>();
        }

        public Dictionary<ExifTag, ExifProperty> Properties { get; private set; }

        /// <summary>
        /// Returns null when the file cannot be read or is no image format; an image without EXIF
        /// gives an empty Properties.
        /// </summary>
        public static ImageFile FromFile(string filename)
        {
            IReadOnlyList<Directory> directories;
            try
            {
                using (var stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    directories = ImageMetadataReader.ReadMetadata(stream);
                }
            }
            catch (Exception)
            {
                return null;
            }

            var imageFile = new ImageFile();
            foreach (var directory in directories)
            {
                int group = directory is ExifIfd0Directory ? 1
                    : directory is ExifSubIfdDirectory ? 2
                    : directory is GpsDirectory ? 3
                    : directory is ExifInteropDirectory ? 4
                    : directory is ExifThumbnailDirectory ? 5 : 0;
                if (group == 0)
                {
                    continue;
                }

                foreach (var tag in directory.Tags)
                {
                    var exifTag = (ExifTag) (group * 100000 + tag.Type);
                    if (Enum.IsDefined(typeof(ExifTag), exifTag) && !imageFile.Properties.ContainsKey(exifTag))
                    {
                        imageFile.Properties.Add(exifTag, CreateProperty(exifTag, directory.GetObject(tag.Type), tag.Description));
                    }
                }
            }

            return imageFile;
        }

        private static ExifProperty CreateProperty(ExifTag tag, object value, string text)
        {
            var rationals = value as Rational[];
            if (rationals != null && rationals.Length == 3 &&
                (tag == ExifTag.GPSLatitude || tag == ExifTag.GPSLongitude || tag == ExifTag.GPSDestLatitude || tag == ExifTag.GPSDestLongitude))
            {
                return new GPSLatitudeLongitude(tag, rationals, text);
            }

            // A tag named like an enum of this namespace (GPSLatitudeRef, ColorSpace...) holds that
            // enum; reference letters such as "N" are stored as text.
            var enumType = typeof(ExifTag).Assembly.GetType(typeof(ExifTag).Namespace + "." + tag);
            if (enumType != null && enumType.IsEnum)
            {
                try
                {
                    object number = Convert.ChangeType(value is StringValue ? (object) value.ToString()[0] : value,
                                                       Enum.GetUnderlyingType(enumType), CultureInfo.InvariantCulture);
                    if (Enum.IsDefined(enumType, number))
                    {
                        return (ExifProperty) Activator.CreateInstance(typeof(ExifEnumProperty<>).MakeGenericType(enumType),
                                                                       BindingFlags.Instance | BindingFlags.NonPublic, null,
                                                                       new object[] { tag, Enum.ToObject(enumType, number), text }, null);
                    }
                }
                catch (Exception)
                {
                    // Not convertible to the enum: kept as a plain property below.
                }
            }

            // Arrays (rationals, byte blocks) show their display text as value.
            return new ExifProperty(tag, value is Array ? text ?? value.ToString() : value is StringValue ? value.ToString() : value, text);
        }
    }
}
