/*
 * Records the attributions that the profile's expression resolver collected for each output image.
 * For each image it appends one tab-separated line to Attributions.txt in that image's output
 * folder.
 */
using System;
using GalriTia.GrfX.Framework.Composition;
using System.IO;
using System.Linq;

namespace GalriTia.bulkWaterMark.Core.Generators
{
	public class AttributionAcknowledgementWriter
	{
		#region Fields

		private Profile _profile;

		#endregion

		#region Constructor

		public AttributionAcknowledgementWriter(Profile profile)
		{
			this._profile = profile;
		}

		#endregion

		#region Public Methods

		public void WriteOrAppendToAcknowledgeFile(String outputPath, String outputFilename)
		{
			var useAttributions = _profile.ExpressionResolver.Attributions.Any();

			if (!useAttributions)
				return;

			// AppendText creates the file when it is missing. A line reads, for example,
			// "out.jpg<TAB>Name (url), Other (url2)".
			using (StreamWriter file = File.AppendText(Path.Combine(outputPath, "Attributions.txt")))
				file.WriteLine("{0}\t{1}", Path.GetFileName(outputFilename), String.Join(", ", _profile.ExpressionResolver.Attributions.Select(a => String.Format("{0} ({1})", a.Name, a.Url)).ToArray()));
		}

		#endregion
	}
}
