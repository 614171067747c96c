using System;
using System.IO;
using GalriTia.bulkWaterMark.App.Helpers;
using GalriTia.Common.Base;
using GalriTia.Common.CommandLine;
using GalriTia.Common.Localization;
using Xunit;

namespace GalriTia.Tests.App
{
	/// <summary>
	/// The command lines App.Main tells apart, through the App's own option classes.
	/// </summary>
	[Collection("LocalizationHelper")]
	public class AppCommandLineTests
	{
		private static CommandLineOptions Parse(params string[] args)
		{
			var options = new CommandLineOptions();
			Assert.True(Parser.Default.ParseArguments(args, options));
			return options;
		}

		[Fact]
		public void SilentRunHasProfileFolderAndPathsWithoutUI()
		{
			CommandLineOptions options = Parse("-o", "p.bwm", "-w", "out", "a.jpg", "photos");
			Assert.False(options.ShowUI);
			Assert.Equal("p.bwm", options.OpenProfile);
			Assert.Equal("out", options.WatermarkOutputFolder);
			Assert.Equal(new[] { "a.jpg", "photos" }, options.AddPathsToBatchList);
		}

		[Fact]
		public void ShellExtensionRunShowsUIWithProfileAndPaths()
		{
			CommandLineOptions options = Parse("--calledFromShellExtension", "-o", "p.bwm", "a.jpg", "b.jpg");
			Assert.True(options.ShowUI);
			Assert.True(options.CalledFromShellExtension);
			Assert.Equal("p.bwm", options.OpenProfile);
			Assert.Equal(new[] { "a.jpg", "b.jpg" }, options.AddPathsToBatchList);
		}

		[Fact]
		public void OpeningAProfileOrAddingImagesShowsUI()
		{
			CommandLineOptions profile = Parse("-o", "p.bwm");
			Assert.True(profile.ShowUI);
			Assert.Equal("p.bwm", profile.OpenProfile);
			Assert.Null(profile.AddPathsToBatchList);

			CommandLineOptions images = Parse("a.jpg");
			Assert.True(images.ShowUI);
			Assert.Null(images.OpenProfile);
			Assert.Equal(new[] { "a.jpg" }, images.AddPathsToBatchList);
		}

		[Theory]
		[InlineData("--install")]
		[InlineData("--uninstall")]
		[InlineData("--upgrade")]
		[InlineData("--registerShellExtension")]
		[InlineData("--unRegisterShellExtension")]
		[InlineData("--unRegisterFileAssociations")]
		[InlineData("--shutdownShellExtension")]
		[InlineData("--addSamplesToRecentFiles")]
		public void MaintenanceSwitchesRunWithoutUI(string maintenanceSwitch)
		{
			Assert.False(Parse(maintenanceSwitch).ShowUI);
		}

		[Fact]
		public void FileAssociationsForTheCurrentUser()
		{
			CommandLineOptions options = Parse("--registerFileAssociations", "--useHkcu");
			Assert.False(options.ShowUI);
			Assert.True(options.RegisterFileAssociations);
			Assert.True(options.UseHkcu);
		}

		[Fact]
		public void LicenceOptionsParseOnlyLicenceSwitches()
		{
			var activate = new LicenseCommandLineOptions();
			Assert.True(Parser.Default.ParseArguments(new[] { "--activateKey", "KEY" }, activate));
			Assert.Equal("KEY", activate.ActivateKey);
			Assert.False(activate.ReleaseKey);

			var release = new LicenseCommandLineOptions();
			Assert.True(Parser.Default.ParseArguments(new[] { "--releaseKey" }, release));
			Assert.True(release.ReleaseKey);
			Assert.Null(release.ActivateKey);

			Assert.False(Parser.Default.ParseArguments(new[] { "-o", "p.bwm" }, new LicenseCommandLineOptions()));
		}

		[Fact]
		public void HelpPrintsUsageWithTheAppsOptionTexts()
		{
			Singleton<LocalizationHelper>.Instance.LoadAssembly(typeof(CommandLineOptions).Assembly);
			TextWriter output = Console.Out;
			var writer = new StringWriter();
			Console.SetOut(writer);
			bool parsed;
			try
			{
				parsed = Parser.Default.ParseArguments(new[] { "--help" }, new CommandLineOptions());
			}
			finally
			{
				Console.SetOut(output);
			}

			Assert.False(parsed);
			string printed = writer.ToString();
			Assert.Contains("Usage: ", printed);
			Assert.Contains("-o <profile-file-path> -w <output-folder-path> <input-path>...", printed);
			Assert.Contains("Watermarks the input paths silently into this folder.", printed);
			Assert.DoesNotContain("--install", printed);
		}
	}
}
