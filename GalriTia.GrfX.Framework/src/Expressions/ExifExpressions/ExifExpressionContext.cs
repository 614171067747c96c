/*
 * Exposes the current batch image's Exif metadata to expressions. When the context receives new
 * data it loads the image file's Exif properties, and on reset it drops them. Tag lookups then
 * read from the loaded ImageFile. GetMetadata reads any file directly and does not use the
 * context's state.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GalriTia.Common.Base;
using GalriTia.Common.Localization;
using GalriTia.GrfX.Framework.Helpers.Exif;

namespace GalriTia.GrfX.Framework.Expressions.ExifExpressions
{
  [LocalizedObject("Expressions.Exif")]
  public class ExifExpressionContext : ExpressionContext
  {
    public bool HasMetadata
    {
      get { return ImageFile != null && ImageFile.Properties.Any(); }
    }

    internal ImageFile ImageFile { get; set; }

    protected override void OnDataChanged()
    {
      // Checking HasCurrentBatchImage first avoids the CurrentBatchImage getter, which throws when
      // no image is set.
      if (HasCurrentBatchImage)
      {
        ImageFile = ImageFile.FromFile(CurrentBatchImage.FileInfo.FullName);
      }
    }

    protected override void OnDataReset()
    {
      ImageFile = null;
    }

    public bool TryGetExifTagValue(ExifTag tag, out string value)
    {
      ExifProperty exifProperty;
      if (TryGetExifProperty(tag, out exifProperty))
      {
        value = exifProperty.ToString();
        return true;
      }

      value = null;
      return false;
    }

    internal bool TryGetExifProperty<T>(ExifTag tag, out T value) where T : ExifProperty
    {
      value = null;

      // This condition happens when there are Exif tags to read but the Exif
      // library could not open the file for some reason.
      if (ImageFile == null)
      {
        // In the editor a missing ImageFile is reported as a warning, while outside it the lookup
        // just fails. With no batch image set, reading CurrentBatchImage here throws the
        // no-preview exception instead.
        if (Profile.ProfileEditorContext != null)
        {
          var error =
            Singleton<LocalizationHelper>.Instance.ResolveLocalization("GrfX",
                                                                       "Expressions.Exceptions.Exif.CannotLoadExifData",
                                                                       CurrentBatchImage.FileInfo.FullName);

          throw new ExpressionException(error, ExpressionExceptionType.Warning);
        }

        return false;
      }

      ExifProperty exifProperty;
      if (ImageFile.Properties.TryGetValue(tag, out exifProperty))
      {
        // A tag that is present but has a different property type counts as not found, and value
        // stays null.
        if (!(exifProperty is T))
        {
          return false;
        }

        value = exifProperty as T;
        return true;
      }

      return false;
    }

    public static IEnumerable<Metadata> GetMetadata(string filename)
    {
      var imageFile = ImageFile.FromFile(filename);

      if (imageFile == null)
      {
        // A file that ImageFile cannot open gives an empty sequence rather than null.
        return Enumerable.Empty<Metadata>();
      }

      return imageFile.Properties.Select(p => new Metadata(p.Value));
    }
  }
}
