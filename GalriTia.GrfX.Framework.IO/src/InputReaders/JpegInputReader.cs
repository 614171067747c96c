/*
 * Decodes JPEG files through the base byte-array path and, when the settings ask for it, turns the
 * bitmap in place to match the orientation stored in its EXIF metadata.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using GalriTia.GrfX.Framework.IO.OutputWriters;

namespace GalriTia.GrfX.Framework.IO.InputReaders
{
	[IOFileExtensions("jpg", "jpeg")]
	[System.Xml.Serialization.XmlType("JpegInputReader")]
	public class JpegInputReader : ImageInputReader
	{
		/// <summary>
		/// EXIF Orientation tag id; the next constant is the GDI+ thumbnail orientation tag, and
		/// both are looked for together.
		/// </summary>
		private const int OrientationTagId = 274;
		private const int ThumbnailOrientationTagId = 20521;

		protected override Bitmap OnRead(Stream inputStream, IInputReaderSettings inputReaderSettings)
		{
			Bitmap result = base.OnRead(inputStream, inputReaderSettings);
			if (inputReaderSettings != null && inputReaderSettings.AutoRotate)
			{
				AutoRotate(result);
			}
			return result;
		}

		private void AutoRotate(Bitmap bitmap)
		{
			// Takes whichever of the two ids comes first in the property list, so a thumbnail tag
			// listed earlier is used instead of the main one; with neither present the bitmap
			// stays as decoded.
			int? tagId = bitmap.PropertyIdList.Cast<int?>().FirstOrDefault(new Func<int?, bool>((int? i) => (i.GetValueOrDefault() == OrientationTagId && i.HasValue) || (i.GetValueOrDefault() == ThumbnailOrientationTagId && i.HasValue)));
			if (tagId.HasValue)
			{
				PropertyItem propertyItem = bitmap.GetPropertyItem(tagId.Value);
				byte orientation = propertyItem.Value.First();
				// Values 1 to 8 follow the EXIF orientation codes, e.g. 6 maps to a 90-degree
				// clockwise turn; 1 changes nothing, and any other byte leaves the bitmap
				// untouched.
				switch (orientation)
				{
				case 1:
					bitmap.RotateFlip(RotateFlipType.RotateNoneFlipNone);
					return;
				case 2:
					bitmap.RotateFlip(RotateFlipType.RotateNoneFlipX);
					return;
				case 3:
					bitmap.RotateFlip(RotateFlipType.Rotate180FlipNone);
					return;
				case 4:
					bitmap.RotateFlip(RotateFlipType.Rotate180FlipX);
					return;
				case 5:
					bitmap.RotateFlip(RotateFlipType.Rotate90FlipX);
					return;
				case 6:
					bitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
					return;
				case 7:
					bitmap.RotateFlip(RotateFlipType.Rotate270FlipX);
					return;
				case 8:
					bitmap.RotateFlip(RotateFlipType.Rotate270FlipNone);
					return;
				default:
					return;
				}
			}
		}
	}
}
