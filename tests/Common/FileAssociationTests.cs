using GalriTia.Common.Base;
using GalriTia.Common.Shell;
using Microsoft.Win32;
using Xunit;

namespace GalriTia.Tests.Common
{
	public class FileAssociationTests
	{
		/// <summary>
		/// Shaped like the app's profile and image-verb definitions, under names of their own.
		/// </summary>
		[Fact]
		public void ForMeRegistersFindsAndRemovesTheAssociations()
		{
			var profile = new FileAssociationDefinition { Name = "GalriTiaTestProfile.gttp", Extension = "gttp", Description = "Profile", Verb = "open", Command = "app.exe -o \"%1\"" };
			var image = new FileAssociationDefinition { Extension = "gtti", Verb = "protectWithTest", VerbDescription = "Protect", Command = "app.exe \"%1\"" };
			var helper = Singleton<FileAssociationHelper>.Instance;
			helper.Initialize(new[] { profile, image });

			helper.RegisterFileAssociation(true);
			Assert.True(helper.IsDefinitionInRegistry(true, profile));
			Assert.True(helper.IsDefinitionInRegistry(true, image));
			using (var command = Registry.CurrentUser.OpenSubKey(@"Software\Classes\GalriTiaTestProfile.gttp\shell\open\command"))
				Assert.Equal("app.exe -o \"%1\"", command.GetValue(null));

			helper.UnRegisterFileAssociation(true);
			Assert.False(helper.IsDefinitionInRegistry(true, profile));
			Assert.False(helper.IsDefinitionInRegistry(true, image));
			Assert.Null(Registry.CurrentUser.OpenSubKey(@"Software\Classes\.gttp"));
		}
	}
}
