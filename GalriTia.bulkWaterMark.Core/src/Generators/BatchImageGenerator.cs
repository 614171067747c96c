/*
 * Produces one watermarked output file for each batch image. It loads the image, applies the
 * profile's resize and resolution settings, renders the watermark, writes the result through the
 * chosen output writer and can copy EXIF metadata from the source. FilenameGenerator gives the
 * output name, and AttributionAcknowledgementWriter appends to the same folder. The order of steps
 * matters: the source bytes are read before the batch image is reset, and the new file is written
 * and flushed before it is reopened for the metadata copy.
 */
using System;
using GalriTia.bulkWaterMark.Core.Composition;
using GalriTia.GrfX.Framework.Generators;
using GalriTia.GrfX.Framework.Expressions;
using GalriTia.GrfX.Framework.IO;
using System.IO;
using GalriTia.GrfX.Framework.IO.OutputWriters.ImageOutputWriters;
using System.Drawing;
using System.Drawing.Drawing2D;
using GalriTia.GrfX.Framework.Composition;
using GalriTia.GrfX.Framework.Helpers;
using GalriTia.GrfX.Framework.Helpers.Exif;
using GalriTia.Common.Base;

namespace GalriTia.bulkWaterMark.Core.Generators
{
	public class BatchImageGenerator
	{
		#region Fields

		private readonly WatermarkProfile _profile;
		private readonly AttributionAcknowledgementWriter _acknowledgementWriter;

		#endregion

		#region Constructor

		public BatchImageGenerator(WatermarkProfile profile)
		{
			_profile = profile;
			_acknowledgementWriter = new AttributionAcknowledgementWriter(profile);
		}

		#endregion

		#region Public methods

		public void GenerateBatchImage(BatchImage batchImage)
		{
			var imageGenerator = new ImageGenerator(_profile) { RenderExceptions = false };
			
			if (!batchImage.IsLoaded)
			{
				// AutoRotate is set before Load so that the setting is in effect while the image
				// loads.
				batchImage.AutoRotate = _profile.OutputSettings.AutoRotateOnExifData;
				batchImage.Load();
			}

			var newSize = GeneratorHelpers.GetBatchImageSize(_profile, batchImage);

			// Counts as downscaled when either dimension shrinks, even if the other one grows.
			var hasDownScaled = newSize.Width < batchImage.OriginalSize.Width || newSize.Height < batchImage.OriginalSize.Height;

			// Example: SizeMode is not Original, the source is 2000x1000 and the computed size is
			// 800x400, so hasDownScaled is true; DoNotEnlargeSmallerImages keeps the resize, but
			// DoNotShrinkBiggerImages cancels it. For a computed 3000x1500 the reverse holds.
			var shouldResize = false;

			if (_profile.OutputSettings.SizeMode != OutputSizeMode.Original)
				shouldResize = true;

			if (_profile.OutputSettings.DoNotEnlargeSmallerImages && !hasDownScaled)
				shouldResize = false;

			if (_profile.OutputSettings.DoNotShrinkBiggerImages)
			{
				if (hasDownScaled)
					shouldResize = false;
			}

			if (shouldResize)
				batchImage.Size = newSize;

			if (_profile.OutputSettings.Resolution.HasValue)
				batchImage.Image.SetResolution(_profile.OutputSettings.Resolution.Value, _profile.OutputSettings.Resolution.Value);

			var extension = batchImage.FileInfo.Extension.Replace(".", String.Empty);

			var outputWriter = _profile.OutputSettings.OutputWriter;

			// With the auto writer, transparency depends on the writer that handles the source's
			// extension; otherwise it depends on the configured writer.
			var outputSupportsTransparency = outputWriter is AutoOutputWriter ? SupportsOutputFormatTransparency(extension) : outputWriter.SupportsTransparency;

			Bitmap image = imageGenerator.RenderSingleImage(batchImage, InterpolationMode.HighQualityBicubic, outputSupportsTransparency);

			var fullFilename = FilenameGenerator.GenerateFullFilename(_profile, batchImage);

			var outputpath = Path.GetDirectoryName(fullFilename);

			// Creates the output folder when it is missing, for example a new-folder output path.
			if (!Directory.Exists(outputpath))
				Directory.CreateDirectory(outputpath);

			// Runs before the image is written, so an attribution line is appended even if the
			// write below fails.
			_acknowledgementWriter.WriteOrAppendToAcknowledgeFile(outputpath, fullFilename);

			var useMetadata = _profile.OutputSettings.KeepExifData && _profile.OutputSettings.OutputWriter.SupportsMetadata;

			Stream fileStreamOrigin = null;

			if (useMetadata)
			{
				// The source is read into memory before the reset so its metadata can be read after the
				// in-memory image is released and the source file is overwritten.
				fileStreamOrigin = new MemoryStream(File.ReadAllBytes(batchImage.Filename));
			}
			
			// Must come before the output is opened, because the output path can equal the source
			// path when writing in place.
			batchImage.Reset();

			FileStream fileStreamNew = null;

			try
			{
				// FileMode.Create truncates an existing file at this path.
				fileStreamNew = new FileStream(fullFilename, FileMode.Create);

				if (outputWriter is AutoOutputWriter)
				{
					var autoOutputWriter = (AutoOutputWriter)outputWriter;
					// The auto writer picks the format from the source extension and gets no
					// writer settings.
					autoOutputWriter.Write(extension, image, fileStreamNew);
				}
				else
					outputWriter.Write(image, fileStreamNew, _profile.OutputSettings.OutputWriterSettings);

				// Flushing completes the encoded file before it is closed and reopened for the
				// metadata copy.
				fileStreamNew.Flush();

				if (useMetadata)
				{
					fileStreamNew.Dispose();
					// Replacing the variable makes the finally block dispose the reopened stream
					// rather than the closed one.
					fileStreamNew = new FileStream(fullFilename, FileMode.Open);

					var metadataFlags = new CopyExifMetadataFlags
					{
						TagsToIgnore = batchImage.AutoRotate ? new[] { ExifTag.Orientation } : null
					};

					// A resolution override is also written into the copied metadata, so it
					// matches the SetResolution call above.
					if (_profile.OutputSettings.Resolution.HasValue)
						metadataFlags.Resolution = _profile.OutputSettings.Resolution.Value;

					CopyExifMetadataHelper.CopyMetadata(fileStreamOrigin, fileStreamNew, metadataFlags);
				}

				// Called for every writer; writers that use a temporary stream get the file that
				// FilenameGenerator placed in the temp folder.
				outputWriter.FinalizeTemporaryStream(fileStreamNew, _profile.OutputSettings.OutputWriterSettings);
			}
			finally
			{
				// The streams and the rendered bitmap are disposed even when writing or the
				// metadata copy throws.
				if (fileStreamNew != null)
					fileStreamNew.Dispose();

				if (fileStreamOrigin != null)
					fileStreamOrigin.Dispose();

				image.Dispose();
			}
		}

		#endregion

		#region Private Methods
		/// <summary>
		/// Asks the auto writer which writer handles the dotless extension, for example "png", and
		/// reports whether that writer keeps transparency.
		/// </summary>
		private bool SupportsOutputFormatTransparency(String extension)
		{
			var outputWriter = _profile.OutputSettings.OutputWriter;
			var autoOutputWriter = outputWriter as AutoOutputWriter;

			if (autoOutputWriter != null)
				return autoOutputWriter.GetOutputWriterForExtension(extension).SupportsTransparency;
			else
				return outputWriter.SupportsTransparency;
		}

		#endregion

	}
}
