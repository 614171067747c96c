/*
 * Builds output folders and names for batch images. GetOutputPath chooses the folder,
 * GenerateFilename applies the rename mask and the extension, and GenerateFullFilename joins the
 * two. The expressions, the overwrite check and the batch generator all call these methods, so for
 * a given image and running number they must return the same result.
 */
using System;
using System.IO;
using GalriTia.bulkWaterMark.Core.Composition;
using System.Linq;
using GalriTia.GrfX.Framework.Generators;
using System.Text.RegularExpressions;
using GalriTia.GrfX.Framework.IO.OutputWriters.ImageOutputWriters;

namespace GalriTia.bulkWaterMark.Core.Generators
{
	public static class FilenameGenerator
	{
		#region Public Methods

		public static String GenerateFullFilename(WatermarkProfile profile, BatchImage batchImage)
		{
			return Path.Combine(GetOutputPath(profile, batchImage), GenerateFilename(profile, batchImage));
		}

		public static String GetOutputPath(WatermarkProfile profile, BatchImage batchImage)
		{
			// Writers that use a temporary stream always write to the system temp folder, whatever
			// the file mode.
			if (profile.OutputSettings.OutputWriter.UsingTemporaryStream)
				return Path.GetTempPath();

			// NewFolder and Prompt use the configured path; every other mode writes beside the
			// source file.
			if (profile.OutputSettings.FileMode == OutputFileMode.NewFolder || profile.OutputSettings.FileMode == OutputFileMode.Prompt)
				return profile.OutputSettings.OutputPath;
			else
				return Path.GetDirectoryName(batchImage.Filename);
		}

		public static String GenerateFilename(WatermarkProfile profile, BatchImage batchImage)
		{
			if (String.IsNullOrEmpty(profile.OutputSettings.RenameMask))
			{
				// Without a mask, the auto writer keeps the source name; other writers swap the
				// extension, for example "a.png" becomes "a.jpg".
				if (profile.OutputSettings.OutputWriter is AutoOutputWriter)
					return batchImage.FileInfo.Name;
				return Path.GetFileNameWithoutExtension(batchImage.FileInfo.Name) + "." +
				   profile.OutputSettings.OutputWriter.FileExtensions.First();
			}

			var result = (String)profile.OutputSettings.RenameMask.Clone();

			// Each run of # becomes the running number zero-padded to the run's length: "img_###"
			// with 7 gives "img_007", while "#" with 42 gives "42".
			var regex = new Regex(@"\#+");
			var matches = regex.Matches(result);

			// Matches are replaced from the last to the first, so a number wider than its run does
			// not shift the indexes of the runs still to be replaced.
			foreach (Match match in matches.Cast<Match>().Reverse())
			{
				var withoutRun = result.Remove(match.Index, match.Length);

				result = withoutRun.Insert(match.Index, batchImage.RunningNumber.ToString(String.Format("D{0}", match.Length)));
			}

			// Insert general variables

			if (batchImage.FileInfo != null)
			{
				// Descending order puts a variable ahead of any variable that is a prefix of it,
				// so the shorter token does not consume part of the longer one.
				foreach (var v in FilenameGeneratorVariables.Variables.Where(v => v.Func != null).OrderByDescending(v => v.Variable))
				{
					result = result.Replace(v.Variable, v.Func(profile, batchImage).ToString());
				}
			}

			// The auto writer appends the source extension with its dot; other writers append
			// their first extension, or "ext" when they list none.
			if (batchImage.FileInfo != null && profile.OutputSettings.OutputWriter is AutoOutputWriter)
				result += batchImage.FileInfo.Extension;
			else
				result = result + "." + (profile.OutputSettings.OutputWriter.FileExtensions.FirstOrDefault() ?? "ext");

			return result;
		}

		#endregion
	}
}
