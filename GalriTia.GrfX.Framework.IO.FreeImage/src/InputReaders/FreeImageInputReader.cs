using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using FreeImageAPI;
using GalriTia.GrfX.Framework.IO.InputReaders;

namespace GalriTia.GrfX.Framework.IO.FreeImage.InputReaders
{
	public abstract class FreeImageInputReader : InputReaderBase
	{
		/// <summary>
		/// The format of the image. If set the reader will check that the format of the input stream
		/// corresponds to it. If it does not match an InvalidOperationException will be thrown.
		/// Default value in the base class is FIF_UNKNOWN (meaning, autodetection).
		/// </summary>
		protected virtual FREE_IMAGE_FORMAT ImageFormat
		{
			get { return FREE_IMAGE_FORMAT.FIF_UNKNOWN; }
		}

		protected virtual FREE_IMAGE_LOAD_FLAGS OnGetLoadFlags(IInputReaderSettings inputReaderSettings)
		{
			return FREE_IMAGE_LOAD_FLAGS.DEFAULT;
		}

		protected override Bitmap OnRead(Stream inputStream , IInputReaderSettings inputReaderSettings)
		{
		    // Copied to a local because LoadFromStream takes it by ref and overwrites it with the
		    // detected format, which is then compared against the declared one.
		    var imageFormat = ImageFormat;
			FIBITMAP bitmap = FreeImageAPI.FreeImage.LoadFromStream(inputStream , OnGetLoadFlags(inputReaderSettings) , ref imageFormat);

		    // Only checked when a concrete format is declared; FIF_UNKNOWN accepts whatever format
		    // was detected.
		    if (ImageFormat != FREE_IMAGE_FORMAT.FIF_UNKNOWN && imageFormat != ImageFormat)
		    {
		        throw new InvalidOperationException("Wrong image format. Use FIF_UNKNOWN.");
		    }

		    Bitmap result = FreeImageAPI.FreeImage.GetBitmap(bitmap);

			// Must follow GetBitmap, which reads from the native bitmap; UnloadEx releases it and
			// resets the handle.
			FreeImageAPI.FreeImage.UnloadEx(ref bitmap);

		    return result;
		}

        /// <summary>
        /// Gathers tags from every metadata model into one dictionary keyed by tag ID. The first
        /// tag seen for an ID wins, and later models' duplicates are ignored. Any failure leaves
        /// bitmap.Tag untouched.
        /// </summary>
        private void GetMetadataMappings(FIBITMAP fiBitmap, Bitmap bitmap)
        {
            try
            {
                var dict = new Dictionary<Int32, FITAG>();
                foreach (FREE_IMAGE_MDMODEL model in FreeImageAPI.FreeImage.FREE_IMAGE_MDMODELS)
                {
                    FIMETADATA mdHandle = FreeImageAPI.FreeImage.FindFirstMetadata(model, fiBitmap, out var tag);
                    if (!mdHandle.IsNull)
                    {
                        do
                        {
                            UInt16 id = FreeImageAPI.FreeImage.GetTagID(tag);
                            if (!dict.ContainsKey(id))
                            {
                                // A clone is stored because tag is overwritten on each
                                // FindNextMetadata call.
                                dict.Add(id, FreeImageAPI.FreeImage.CloneTag(tag));
                            }
                        }
                        while (FreeImageAPI.FreeImage.FindNextMetadata(mdHandle, out tag));
                        FreeImageAPI.FreeImage.FindCloseMetadata(mdHandle);
                    }
                }

                // Set the tag dictionary on the read bitmap
                bitmap.Tag = dict;
            }
            catch
            {
			}
        }
    }
}
