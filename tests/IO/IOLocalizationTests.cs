using System;
using System.ComponentModel;
using System.Linq;
using GalriTia.Common.Base;
using GalriTia.Common.Localization;
using GalriTia.Common.UI.FileDialog;
using GalriTia.GrfX.Framework.Data.Expressions;
using GalriTia.GrfX.Framework.IO.FreeImage.OutputWriters;
using Xunit;

namespace GalriTia.Tests.IO
{
	[Collection("LocalizationHelper")]
	public class IOLocalizationTests
	{
		[Fact]
		public void DataFileDialogType_SaveFiltersFromEmbeddedXml()
		{
			Assert.True(Singleton<LocalizationHelper>.Instance.LoadAssembly(typeof(DataFileDialogType).Assembly));
			var dialogType = new DataFileDialogType();
			Assert.Equal("CSV files|*.csv|Excel workbooks|*.xls;*.xlsx", dialogType.GetFilters(FileDialogMode.Save));
			Assert.Equal("Open data file", dialogType.OpenTitle);
		}

		[Theory]
		[InlineData(typeof(PngCompression))]
		[InlineData(typeof(TiffCompression))]
		public void FreeImageEnumDescriptions_ResolveInEmbeddedXml(Type enumType)
		{
			var helper = Singleton<LocalizationHelper>.Instance;
			Assert.True(helper.LoadAssembly(enumType.Assembly));
			string module = helper.GetModuleNameForType(enumType);
			foreach (var field in enumType.GetFields().Where(f => f.IsLiteral))
			{
				string id = ((DescriptionAttribute) field.GetCustomAttributes(typeof(DescriptionAttribute), false).Single()).Description;
				Assert.DoesNotContain("Cannot resolve", helper.ResolveLocalization(module, id, true));
			}
		}
	}
}
