using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using GalriTia.bulkWaterMark.Shell;
using GalriTia.Common.Base;
using GalriTia.Common.Localization;
using Xunit;

namespace GalriTia.Tests.Shell
{
	/// <summary>
	/// The menu as Explorer's host drives it: the selection is set, then CanShowMenu is asked.
	/// bulkWaterMark.exe beside the shell assembly is a script here that writes down the arguments
	/// it is started with.
	/// </summary>
	[Collection("LocalizationHelper")]
	public class ShellContextMenuTests
	{
		private class HostedContextMenu : WatermarkShellContextMenu
		{
			public bool Shows(params string[] paths)
			{
				SelectedItemPaths = paths;
				return CanShowMenu();
			}
		}

		// The menu starts the exe beside the assembly of its own type, here the test assembly.
		private static readonly string AppPath = Path.Combine(Path.GetDirectoryName(typeof(HostedContextMenu).Assembly.Location), "bulkWaterMark.exe");

		static ShellContextMenuTests()
		{
			// The reader plug-ins cannot load under Mono (IPlugIn has WPF-typed members): the
			// extensions they offer are put in InputReaderExtensionsHelper's list directly.
			typeof(InputReaderExtensionsHelper).GetField("extensions", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new[] { ".jpg", ".png" });
			File.WriteAllText(AppPath, "#!/bin/sh\nprintf '%s\\n' \"$@\" > \"$0.tmp\" && mv \"$0.tmp\" \"$0.args\"\n");
			Process.Start("chmod", "+x \"" + AppPath + "\"").WaitForExit();
		}

		/// <summary>
		/// What a menu item's Click runs. The items themselves cannot be made here: Mono's Windows
		/// Forms needs an X server for any control.
		/// </summary>
		private static string[] Start(WatermarkShellContextMenu menu, string profileFilename)
		{
			File.Delete(AppPath + ".args");
			typeof(WatermarkShellContextMenu).GetMethod("Watermark", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(menu, new object[] { profileFilename });
			for (int i = 0; i < 100 && !File.Exists(AppPath + ".args"); i++)
				Thread.Sleep(50);
			return File.ReadAllLines(AppPath + ".args");
		}

		[Fact]
		public void ShowsWhenASelectedFileIsAReadableImage()
		{
			var menu = new HostedContextMenu();
			Assert.True(menu.Shows("/photos/notes.txt", "/photos/Beach.JPG"));
			Assert.False(menu.Shows("/photos/notes.txt", "/photos/holiday"));
		}

		[Fact]
		public void MenuTextsResolveInTheShellModule()
		{
			new HostedContextMenu();
			var helper = Singleton<LocalizationHelper>.Instance;
			Assert.Equal("Add to bulkWaterMark batch list", helper.ResolveLocalization("bulkWaterMarkShell", "AddToBatchList"));
			Assert.Equal("Open bulkWaterMark and add to batch list", helper.ResolveLocalization("bulkWaterMarkShell", "OpenAndAddToBatchList"));
			Assert.Equal("Watermark with bulkWaterMark", helper.ResolveLocalization("bulkWaterMarkShell", "Watermark"));
		}

		[Fact]
		public void StartsTheAppWithTheSelectedPathsAndTheChosenProfile()
		{
			var paths = new[] { "/my photos/beach.jpg", "/my photos/holiday" };
			var menu = new HostedContextMenu();
			menu.Shows(paths);

			Assert.Equal(paths, Start(menu, null));
			Assert.Equal(new[] { "--calledFromShellExtension", "-o", "/my profiles/logo.bwm", "/my photos/beach.jpg", "/my photos/holiday" }, Start(menu, "/my profiles/logo.bwm"));
		}
	}
}
