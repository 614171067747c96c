/*
 * Runs checks over a batch before generation. One check finds source extensions that the auto
 * output writer cannot write back. The other finds images whose generated output path equals their
 * source path. Both return true when nothing is found and hand back the offending items as
 * read-only lists.
 */
using System;
using System.IO;
using System.Linq;
using GalriTia.bulkWaterMark.Core.Composition;
using GalriTia.GrfX.Framework.Generators;
using GalriTia.GrfX.Framework.PlugIns.IO;
using GalriTia.GrfX.Framework.IO.OutputWriters;
using GalriTia.GrfX.Framework.PlugIns.Interfaces;
using GalriTia.GrfX.Framework.IO;
using GalriTia.Common.Base;
using GalriTia.Common.PlugIn;
using System.Collections.Generic;

namespace GalriTia.bulkWaterMark.Core.Generators
{
	public static class BatchImageGeneratorHelpers
	{
		#region Public Methods

		public static Boolean AreBatchImagesCompatibleForAutoOutputWriter(IEnumerable<BatchImage> batchImages, out IEnumerable<IInputReaderPlugIn> readOnlyIOPlugIns)
		{
			var iOPlugIns = new List<IInputReaderPlugIn>();

			// Extensions are normalised, for example ".JPG" becomes "jpg", and de-duplicated, so
			// each unsupported extension adds one plug-in.
			var extensions = batchImages.Select(b => b.FileInfo.Extension.Replace(".", String.Empty).ToLowerInvariant()).Distinct().ToList();

			var unsupportedExtensions = extensions.Where(@extension => !IOPlugInHelper.SupportedOutputExtensions.Contains(@extension)).ToList();

			if (unsupportedExtensions.Any())
			{
				foreach (var @extension in unsupportedExtensions)
				{
					var inputReader = IOPlugInHelper.GetInputReaderForExtension(@extension);

					// The plug-in instance is resolved from the type of the extension's input
					// reader.
					iOPlugIns.Add((IInputReaderPlugIn)Singleton<PlugInHelper>.Instance.GetPlugInFromFactoryType(inputReader.GetType()));
				}
			}
			readOnlyIOPlugIns = iOPlugIns.AsReadOnly();

			return !readOnlyIOPlugIns.Any();

		}

		public static Boolean CheckAccidentallyBatchImageOverwrites(WatermarkProfile profile, IEnumerable<BatchImage> batchImages,
			out IEnumerable<BatchImage> accidentalBatchImageOverwrites)
		{
			var accidentalOverwrites = new List<BatchImage>();
			var renameStartIndex = profile.OutputSettings.RenameStartIndex;

			foreach (var batchImage in batchImages)
			{
				// Assigns running numbers in list order from RenameStartIndex, for example 1, 2,
				// 3, so rename masks resolve as they will during generation; this changes each
				// batch image.
				batchImage.RunningNumber = renameStartIndex++;

				var filename = FilenameGenerator.GenerateFullFilename(profile, batchImage);

				// The comparison ignores case, so "C:\A.JPG" and "c:\a.jpg" count as the same
				// file.
				if (filename.ToLowerInvariant() == batchImage.Filename.ToLowerInvariant())
					accidentalOverwrites.Add(batchImage);
			}
			accidentalBatchImageOverwrites = accidentalOverwrites.AsReadOnly();

			return !accidentalBatchImageOverwrites.Any();
		}
		#endregion
	}
}
