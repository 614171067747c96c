using System;
using System.Collections.Generic;
using System.IO;
using GalriTia.Common.CommandLine;
using GalriTia.Common.CommandLine.Attributes;
using GalriTia.Common.CommandLine.Text;
using Xunit;

namespace GalriTia.Tests.Common
{
	[Collection("LocalizationHelper")]
	public class CommandLineTests
	{
		/// <summary>
		/// Shaped like the app's CommandLineOptions.
		/// </summary>
		public class Options
		{
			[Option('o', "open", HelpTextLocalizationId = "CommandLine.Open")]
			public string Open { get; set; }

			[Option("flag", DefaultValue = false)]
			public bool Flag { get; set; }

			[Option("hidden", ShowInHelpText = false)]
			public bool Hidden { get; set; }

			[ValueList(typeof(List<string>))]
			public List<string> Paths { get; set; }

			[HelpOption('h', "help")]
			public string GetUsage()
			{
				var helpText = HelpText.AutoBuild(this);
				helpText.AddPreOptionsLine("Usage: test");
				return (string)helpText;
			}
		}

		private static bool Parse(string[] args, Options options, out string printed)
		{
			var output = Console.Out;
			var writer = new StringWriter();
			Console.SetOut(writer);
			try
			{
				return Parser.Default.ParseArguments(args, options);
			}
			finally
			{
				Console.SetOut(output);
				printed = writer.ToString();
			}
		}

		[Fact]
		public void FillsShortAndLongOptionsAndValueList()
		{
			var options = new Options();
			string printed;
			Assert.True(Parse(new[] { "-o", "a.bwm", "--flag", "x.jpg", "y.jpg" }, options, out printed));
			Assert.Equal("a.bwm", options.Open);
			Assert.True(options.Flag);
			Assert.Equal(new[] { "x.jpg", "y.jpg" }, options.Paths);

			options = new Options();
			Assert.True(Parse(new[] { "--open", "b.bwm" }, options, out printed));
			Assert.Equal("b.bwm", options.Open);
			Assert.Null(options.Paths);
		}

		[Theory]
		[InlineData("--unknown")]
		[InlineData("-o")]
		public void FailsSilentlyOnUnknownOptionOrMissingValue(string arg)
		{
			string printed;
			Assert.False(Parse(new[] { arg }, new Options(), out printed));
			Assert.Equal(string.Empty, printed);
		}

		[Fact]
		public void HelpPrintsLocalizedOptionTextsWithoutHiddenOptions()
		{
			LocalizationTests.CreateHelper();
			string printed;
			Assert.False(Parse(new[] { "x.jpg", "--help" }, new Options(), out printed));
			Assert.StartsWith("Usage: test", printed);
			Assert.Contains("-o, --open", printed);
			Assert.Contains("Opens a profile.", printed);
			Assert.Contains("--flag", printed);
			Assert.DoesNotContain("--hidden", printed);
		}
	}
}
