/*
 * Builds, once in the static constructor, the table of tokens that output file name patterns can
 * use. Each entry pairs a token, a localized description and a function that computes the token's
 * value from a profile and a batch image.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using GalriTia.bulkWaterMark.Core.Composition;
using GalriTia.Common.Base;
using GalriTia.Common.Localization;
using GalriTia.GrfX.Framework.Generators;

namespace GalriTia.bulkWaterMark.Core.Generators
{
	public static class FilenameGeneratorVariables
	{
	    /// <summary>
	    /// Filled once by the static constructor, in the order below. Tokens are case-sensitive, so
	    /// $W and $w are separate entries.
	    /// </summary>
	    public static List<FilenameGeneratorVariable> Variables { get; private set; }

	    static FilenameGeneratorVariables()
	    {
            Variables = new List<FilenameGeneratorVariable>();

	        // The sequential number entry carries a null Func, unlike every other entry.
	        AddVariable("#", "SequentialNumber", null);
	        AddVariable("$D", "DirectoryName", (p, b) => b.FileInfo.Directory.Name);
	        AddVariable("$F", "InputFileName", (p, b) => b.FileInfo.Name);
	        AddVariable("$N", "InputFileNameWithoutExtension", (p, b) => Path.GetFileNameWithoutExtension(b.FileInfo.Name));
	        // Drops the dot, so .jpg becomes jpg.
	        AddVariable("$E", "InputFileExtension", (p, b) => b.FileInfo.Extension.Replace(".", string.Empty));
	        // File length in bytes, boxed as a long.
	        AddVariable("$S", "InputFileSize", (p, b) => b.FileInfo.Length);
	        // Output sizes come from Size, while input sizes ($w, $h) come from OriginalSize.
	        AddVariable("$W", "OutputWidth", (p, b) => b.Size.Width);
	        AddVariable("$H", "OutputHeight", (p, b) => b.Size.Height);
	        AddVariable("$w", "InputWidth", (p, b) => b.OriginalSize.Width);
	        AddVariable("$h", "InputHeight", (p, b) => b.OriginalSize.Height);
	        // Dots and slashes in the short date are replaced with dashes, so a date like 31.12.2020
	        // or 12/31/2020 becomes 31-12-2020 or 12-31-2020 in the file name.
	        AddVariable("$T", "InputFileDate", (p, b) => b.FileInfo.LastWriteTime.ToShortDateString().Replace('.', '-').Replace('/', '-'));
	        // Reads the clock each time the token is evaluated, not once per batch.
	        AddVariable("$U", "CurrentSystemDate", (p, b) => DateTime.Now.ToShortDateString().Replace('.', '-').Replace('/', '-'));
	    }

	    /// <summary>
	    /// The description key is Wizard.Output.Renaming.Variables. plus the given name, for
	    /// example Wizard.Output.Renaming.Variables.InputFileName. It is resolved once, when the
	    /// type initializes, and stored as text.
	    /// </summary>
	    private static void AddVariable(string variable, string description, Func<WatermarkProfile, BatchImage, Object> func)
	    {
	        Variables.Add(new FilenameGeneratorVariable { Variable = variable,
	                                                      Description = Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkApp", "Wizard.Output.Renaming.Variables." + description),
	                                                      Func = func });
	    }
	}
}
