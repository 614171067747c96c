using System.ComponentModel;
using System.Linq;
using System.Reflection;
using GalriTia.Common.Base;
using GalriTia.Common.Extensions;
using GalriTia.Common.Localization;
using GalriTia.GrfX.Framework.Expressions;
using Xunit;

namespace GalriTia.Tests.Framework
{
	/// <summary>
	/// GalriTia.GrfX.Framework resolves its ids in module "GrfX", whose English strings it shares with GalriTia.GrfX.
	/// A missing id shows the user "Cannot resolve ..." or "GrfX_$_id" instead of text.
	/// </summary>
	[Collection("LocalizationHelper")]
	public class FrameworkLocalizationTests
	{
		[Fact]
		public void EnumDescriptionsAndExpressionContextDescriptions_ResolveInGrfX()
		{
			var helper = Singleton<LocalizationHelper>.Instance;
			var assembly = typeof(ExpressionContext).Assembly;
			Assert.True(helper.LoadAssembly(assembly));
			// LocalizeObject takes the module of the context's assembly.
			Assert.Equal("GrfX", helper.GetModuleNameForType(typeof(MathExpressionContext)));

			var types = assembly.GetLoadableTypes().ToList();
			var ids = types.Where(t => t.IsEnum)
				.SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.Static))
				.SelectMany(f => f.GetCustomAttributes(typeof(DescriptionAttribute), false).Cast<DescriptionAttribute>())
				.Select(a => a.Description)
				.Concat(types.Where(t => typeof(ExpressionContext).IsAssignableFrom(t) && !t.IsAbstract)
					.SelectMany(t => t.GetCustomAttributes(typeof(LocalizedObjectAttribute), false).Cast<LocalizedObjectAttribute>())
					.Select(a => a.LocalizationIdPrefix + ".Description"))
				.ToList();

			Assert.Contains("Profile.OutputSizeMode.Original", ids);
			Assert.Contains("Expressions.Exif.Description", ids);
			foreach (var id in ids)
				Assert.NotEqual("GrfX_$_" + id, helper.ResolveLocalization("GrfX", id));
		}
	}
}
