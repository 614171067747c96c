using System;
using System.Drawing;
using System.IO;
using FreeImageAPI;
using GalriTia.GrfX.Framework.IO.OutputWriters;

namespace GalriTia.GrfX.Framework.IO.FreeImage.OutputWriters
{
	public abstract class FreeImageOutputWriter<T> : OutputWriterBase<T> where T : OutputWriterSettings
	{
		protected sealed override void OnWrite(Image image, Stream outputStream, T outputWriterSettings)
		{
			// The image must be a Bitmap; any other Image subtype fails this cast.
			var bitmap = (Bitmap)image;
            FIBITMAP fi = FreeImageAPI.FreeImage.CreateFromBitmap(bitmap);
            // Resolution is truncated to whole DPI, e.g. 96.7 becomes 96.
            FreeImageAPI.FreeImage.SetResolutionX(fi, (uint) bitmap.HorizontalResolution);
            FreeImageAPI.FreeImage.SetResolutionY(fi, (uint) bitmap.VerticalResolution);
            try
            {
                Write(fi, outputStream, outputWriterSettings);
            }
            finally
            {
                // Runs after Write returns or throws, so overrides must not keep the handle beyond that call.
                FreeImageAPI.FreeImage.UnloadEx(ref fi);
            }
        }

		/// <summary>
		/// Derived classes should override this function to do whatever post-processing and
		/// metadata handling and finally give the FreeImageBitmap to the Save method to create
		/// the output file.
		/// </summary>
		protected virtual void Write(FIBITMAP freeImageBitmap, Stream outputStream, T outputWriterSettings)
        {
            EnsureSaved(FreeImageAPI.FreeImage.SaveToStream(ref freeImageBitmap, outputStream, ImageFormat , false));
        }

		/// <summary>
		/// FreeImage refuses a save it cannot do (e.g. a colour depth the format does not take) by
		/// returning false and writing nothing; that is reported instead of leaving an empty file.
		/// </summary>
		protected void EnsureSaved(bool saved)
		{
			if (!saved)
				throw new InvalidOperationException(string.Format("FreeImage could not save the image as {0}.", ImageFormat));
		}

		protected abstract FREE_IMAGE_FORMAT ImageFormat { get; }
	}
}
