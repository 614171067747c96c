/*
 * Read-only name and text value of one Exif property, with the value rendered through ToString.
 */
using GalriTia.GrfX.Framework.Helpers.Exif;

namespace GalriTia.GrfX.Framework.Expressions.ExifExpressions
{
  public class Metadata
  {
    internal Metadata(ExifProperty exifProperty)
    {
      Name = exifProperty.Name;
      Value = exifProperty.Value.ToString();
    }

    public string Name { get; private set; }

    public string Value { get; private set; }
  }
}
