using GalriTia.Common.Base;
using GalriTia.Common.Localization;
using Xunit;

[assembly: LocalizedAssembly("CommonTests", "CommonTests")]

namespace GalriTia.Tests.Common
{
	/// <summary>
	/// The first Instance call creates the helper, which loads this assembly's embedded
	/// CommonTests_en.xml the way the app loads its own. Singleton publishes the instance before
	/// OnCreated ends, so tests that use it run in one collection, one after the other.
	/// </summary>
	[Collection("LocalizationHelper")]
	public class LocalizationTests
	{
		internal static LocalizationHelper CreateHelper()
		{
			return Singleton<LocalizationHelper>.Instance;
		}

		[Fact]
		public void ResolvesIdFromEmbeddedEnglishXml()
		{
			var helper = CreateHelper();
			Assert.Equal("CommonTests", helper.GetModuleNameForType(GetType()));
			Assert.Equal("Opens a profile.", helper.ResolveLocalization("CommonTests", "CommandLine.Open"));
			Assert.Equal("CommonTests_$_Missing", helper.ResolveLocalization("CommonTests", "Missing"));
		}

		[LocalizedObject("CommandLine")]
		private class HelpText
		{
			[LocalizedProperty(Module = "CommonTestsHelp")]
			public string Open { get; set; }
		}

		[Fact]
		public void LocalizedProperty_ResolvesInItsOwnModule()
		{
			var helpText = new HelpText();
			CreateHelper().LocalizeObject(helpText);
			Assert.Equal("Opens a profile in the editor.", helpText.Open);
		}
	}
}
