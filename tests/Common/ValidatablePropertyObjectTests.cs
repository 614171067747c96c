using System.ComponentModel;
using System.Linq;
using GalriTia.Common.Base;
using Xunit;

namespace GalriTia.Tests.Common
{
	public class ValidatablePropertyObjectTests
	{
		private class Settings : ValidatablePropertyObject<Settings>
		{
			public Settings()
			{
				InitializeProperty("Name", null);
				InitializeProperty("Path", "ok");
				InitializeProperty("Width", 10);
				// Like ProfileEditorCompositionObject: the second rule throws on null, so it must
				// not run after the first one failed.
				AddValidationRule(s => s.Name, n => !string.IsNullOrEmpty(n), "required");
				AddValidationRule(s => s.Name, n => !n.Contains('.'), "no dots");
				AddValidationRule(s => s.Name, (s, n) => n != s.Path, n => n + " is taken");
				AddValidationRule(s => s.Path, p => p.Length > 1, "bad path", ValidationSeverity.Warning);
				AddValidationRule(s => s.Width, w => w < 100, "too wide", ValidationSeverity.Info);
			}

			public string Name { get { return GetProperty<string>("Name"); } set { SetProperty(value, "Name"); } }
			public string Path { get { return GetProperty<string>("Path"); } set { SetProperty(value, "Path"); } }
			public int Width { get { return GetProperty<int>("Width"); } set { SetProperty(value, "Width"); } }
		}

		[Fact]
		public void FirstFailingRuleGivesTheMessageWithItsSeverityMarker()
		{
			var settings = new Settings { Path = "x", Width = 200 };
			IDataErrorInfo info = settings;

			Assert.Equal("required", info["Name"]);
			Assert.Equal("bad path[WARNING]", info["Path"]);
			Assert.Equal("too wide[INFO]", info["Width"]);

			settings.Name = "a.b";
			Assert.Equal("no dots", info["Name"]);
			settings.Name = "x";
			Assert.Equal("x is taken", info["Name"]);
			settings.Name = "fine";
			Assert.Null(info["Name"]);
			Assert.Equal(new[] { "bad path[WARNING]", "too wide[INFO]" }, info.Error.Split('\n').Select(l => l.Trim()));
		}

		[Fact]
		public void HasErrorsCountsOnlyErrorSeverity()
		{
			var settings = new Settings { Path = "x", Width = 200 };
			Assert.True(settings.HasErrors);

			settings.Name = "fine";
			Assert.False(settings.HasErrors);
		}
	}
}
