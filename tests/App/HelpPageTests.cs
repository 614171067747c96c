using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using GalriTia.bulkWaterMark.App.Helpers;
using GalriTia.Common.Base;
using GalriTia.Common.Extensions;
using GalriTia.Common.Localization;
using Xunit;

namespace GalriTia.Tests.App
{
	/// <summary>
	/// The help pages as HelpViewModel loads them (res://bulkWaterMark.exe/NAME, RT_HTML resources of the built exe)
	/// and the tutorials it writes into them, resolved in module "bulkWaterMarkAppHelp".
	/// </summary>
	[Collection("LocalizationHelper")]
	public class HelpPageTests
	{
		private const string Module = "bulkWaterMarkAppHelp";
		// CodeBase: the build folder, not the shadow copy.
		private static readonly string Folder = Path.GetDirectoryName(new Uri(typeof(HelpPageTests).Assembly.CodeBase).LocalPath);
		private static readonly Dictionary<string, string> Pages = ReadHtmlResources(Path.Combine(Folder, "bulkWaterMark.exe"));

		private static string Resolve(string id)
		{
			Singleton<LocalizationHelper>.Instance.LoadAssembly(typeof(TutorialHelper).Assembly);
			string text = Singleton<LocalizationHelper>.Instance.ResolveLocalization(Module, id, true);
			Assert.False(text.StartsWith("Cannot resolve"), text);
			return text;
		}

		private static IEnumerable<string> Values(string html, string pattern)
		{
			return Regex.Matches(html, pattern).Cast<Match>().Select(m => m.Groups[1].Value);
		}

		[Fact]
		public void EveryPageHoldsWhatHelpViewModelReads()
		{
			// Loads the GrfX assemblies, whose plug-in interfaces the pages name.
			var interfaces = new[] { typeof(GalriTia.GrfX.GrfX), typeof(GalriTia.GrfX.Framework.Composition.Layer) }
				.SelectMany(t => t.Assembly.GetLoadableTypes()).Where(t => t.IsInterface).Select(t => t.Name).ToList();
			var tutorials = Singleton<TutorialHelper>.Instance.Tutorials.Select(t => t.Id).ToList();

			foreach (var page in Pages.Where(p => p.Key.EndsWith("_PAGE")))
			{
				string html = page.Value, title = Resolve(Values(html, "<title>(.*?)</title>").Single());
				// Without a category meta the title is the category (a category page that starts the breadcrumbs).
				string category = Values(html, "<meta name=\"category\" content=\"(.*?)\"").Select(Resolve).SingleOrDefault() ?? title;
				Values(html, "<languageString id=\"(.*?)\"").ToList().ForEach(id => Resolve(id));
				foreach (string link in Values(html, "href=\"(\\w+)\"").Concat(Values(html, "navigate\\('(\\w+)'\\)")))
					Assert.True(Pages.ContainsKey(link), page.Key + " links to " + link);
				foreach (string categoryInterface in Values(html, "<plugInHelpPageLinks categoryInterface=\"(\\w+)\""))
					Assert.Contains(categoryInterface, interfaces);
				// Tutorial rows are written only while the category reads "Tutorials" (HelpViewModel.IsTutorialRunning).
				foreach (string tutorial in Values(html, "<tutorial id=\"(.*?)\""))
				{
					Assert.Contains(tutorial, tutorials);
					Assert.Equal("Tutorials", category);
				}
			}

			Assert.Contains("id=\"ShowOnStartCheckBox\"", Pages["HELP_TUTORIAL_PAGE"]);
		}

		[Fact]
		public void EveryPageTheCodeOpensIsInTheExe()
		{
			var names = new[] { "bulkWaterMark.exe", "GalriTia.GrfX.dll", "GalriTia.GrfX.Framework.dll" }
				.SelectMany(f => Regex.Matches(ReadText(Path.Combine(Folder, f)), "HELP_[A-Z_]+?_PAGE").Cast<Match>().Select(m => m.Value))
				.Distinct().ToList();

			// Found in a plug-in attribute of GalriTia.GrfX.
			Assert.Contains("HELP_PROFILEEDITOR_EFFECTS_BLUR_PAGE", names);
			Assert.DoesNotContain(names, n => !Pages.ContainsKey(n));
		}

		[Fact]
		public void TutorialStepsResolveWithTheirLinksAndImages()
		{
			foreach (Tutorial tutorial in Singleton<TutorialHelper>.Instance.Tutorials)
			{
				Resolve(tutorial.Id);
				foreach (TutorialStep step in tutorial.Steps)
				{
					string text = Resolve(step.DescriptionId);
					var parameters = step.DescriptionFormatParams;
					foreach (var p in parameters.Where(p => p.ImageResourceId != null))
						Assert.True(Pages.ContainsKey(p.ImageResourceId), p.ImageResourceId);
					foreach (var p in parameters.Where(p => p.ImageResourceId == null))
						Resolve(p.DescriptionId);
					// Every parameter shows in the text, and the text asks for no more than there are.
					for (int i = 0; i < parameters.Count; i++)
						Assert.Contains("{" + i + "}", text);
					string.Format(text, parameters.Cast<object>().ToArray());
				}
			}
		}

		/// <summary>
		/// The file's bytes as text without NULs, so that the UTF-16 strings of the code read like its UTF-8
		/// attribute values.
		/// </summary>
		private static string ReadText(string path)
		{
			return Encoding.ASCII.GetString(File.ReadAllBytes(path).Where(b => b != 0).ToArray());
		}

		/// <summary>
		/// The named RT_HTML (23) resources of a PE file, read from its resource directory.
		/// </summary>
		private static Dictionary<string, string> ReadHtmlResources(string path)
		{
			byte[] pe = File.ReadAllBytes(path);
			int rsrc;
			int baseOffset = ResourceSection(pe, out rsrc);
			var result = new Dictionary<string, string>();
			Func<int, int> entries = dir => BitConverter.ToUInt16(pe, baseOffset + dir + 12) + BitConverter.ToUInt16(pe, baseOffset + dir + 14);
			Func<int, int, int> entry = (dir, i) => baseOffset + dir + 16 + i * 8;
			for (int t = 0; t < entries(0); t++)
			{
				if (BitConverter.ToUInt32(pe, entry(0, t)) != 23)
					continue;
				int names = BitConverter.ToInt32(pe, entry(0, t) + 4) & 0x7fffffff;
				for (int n = 0; n < entries(names); n++)
				{
					int nameOffset = baseOffset + (BitConverter.ToInt32(pe, entry(names, n)) & 0x7fffffff);
					string name = Encoding.Unicode.GetString(pe, nameOffset + 2, BitConverter.ToUInt16(pe, nameOffset) * 2);
					int languages = BitConverter.ToInt32(pe, entry(names, n) + 4) & 0x7fffffff;
					int data = baseOffset + BitConverter.ToInt32(pe, entry(languages, 0) + 4);
					int offset = BitConverter.ToInt32(pe, data) - rsrc + baseOffset;
					result.Add(name, Encoding.UTF8.GetString(pe, offset, BitConverter.ToInt32(pe, data + 4)));
				}
			}
			return result;
		}

		/// <summary>
		/// File offset of the resource directory (its RVA in rva).
		/// </summary>
		private static int ResourceSection(byte[] pe, out int rva)
		{
			int header = BitConverter.ToInt32(pe, 0x3c), optional = header + 24;
			int directories = optional + (BitConverter.ToUInt16(pe, optional) == 0x10b ? 96 : 112);
			rva = BitConverter.ToInt32(pe, directories + 16);
			int sections = optional + BitConverter.ToUInt16(pe, header + 20);
			for (int s = 0; s < BitConverter.ToUInt16(pe, header + 6); s++)
			{
				int section = sections + s * 40, start = BitConverter.ToInt32(pe, section + 12);
				if (rva >= start && rva < start + BitConverter.ToInt32(pe, section + 8))
					return BitConverter.ToInt32(pe, section + 20) + rva - start;
			}
			throw new InvalidDataException("The file holds no resource section.");
		}
	}
}
