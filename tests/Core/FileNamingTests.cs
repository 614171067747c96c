using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using GalriTia.bulkWaterMark.Core.Composition;
using GalriTia.bulkWaterMark.Core.Generators;
using GalriTia.GrfX.Framework.Generators;
using Xunit;

namespace GalriTia.Tests.Core
{
	/// <summary>
	/// FilenameGenerator itself needs OutputSettings, whose constructor needs an output writer
	/// plug-in, and no plug-in loads under Mono; the variables and the rules it rests on are
	/// tested here.
	/// </summary>
	[Collection("LocalizationHelper")]
	public class FileNamingTests
	{
		[Fact]
		public void Variables_TakeTheirValuesFromTheInputFile()
		{
			var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "Holiday");
			Directory.CreateDirectory(folder);
			var file = Path.Combine(folder, "beach.png");
			var culture = Thread.CurrentThread.CurrentCulture;
			try
			{
				using (var bitmap = new Bitmap(40, 30))
					bitmap.Save(file, ImageFormat.Png);
				File.SetLastWriteTime(file, new DateTime(2020, 12, 31));
				Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
				var batchImage = new BatchImage(new Bitmap(40, 30), file);
				Func<string, string> value = v => FilenameGeneratorVariables.Variables.Single(x => x.Variable == v).Func(null, batchImage).ToString();

				Assert.Equal("Holiday", value("$D"));
				Assert.Equal("beach.png", value("$F"));
				Assert.Equal("beach", value("$N"));
				Assert.Equal("png", value("$E"));
				Assert.Equal("40", value("$w"));
				// en-US writes 12/31/2020; a slash would become a folder in the output path.
				Assert.Equal("12-31-2020", value("$T"));
				Assert.DoesNotContain("/", value("$U"));
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = culture;
				Directory.Delete(Path.GetDirectoryName(folder), true);
			}
		}

		[Fact]
		public void RenameMask_MayNotHoldFileNameSeparators()
		{
			Assert.True(OutputSettings.IsRenameMaskValid(""));
			Assert.True(OutputSettings.IsRenameMaskValid("$N_###"));
			Assert.False(OutputSettings.IsRenameMaskValid("out/$N"));
		}

		[Fact]
		public void OutputPath_MustBeAFolderPath()
		{
			Assert.True(OutputSettings.IsOutputPathValid(""));
			Assert.True(OutputSettings.IsOutputPathValid(Path.Combine(Path.GetTempPath(), "out", "sub")));
			Assert.False(OutputSettings.IsOutputPathValid(Path.GetTempPath() + "o\0ut"));
		}
	}
}
