using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using GalriTia.bulkWaterMark.Core.Expressions.BatchListExpressions;
using GalriTia.bulkWaterMark.Core.Expressions.OriginalImageExpressions;
using GalriTia.Common.Base;
using GalriTia.Common.Localization;
using GalriTia.GrfX.Framework.Composition;
using GalriTia.GrfX.Framework.Expressions;
using GalriTia.GrfX.Framework.Generators;
using Xunit;

namespace GalriTia.Tests.Core
{
	/// <summary>
	/// The contexts are created directly and given their data the way ExpressionResolver does;
	/// their plug-ins cannot load under Mono.
	/// </summary>
	[Collection("LocalizationHelper")]
	public class CoreExpressionTests : IDisposable
	{
		private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
		private readonly BatchImage[] _images;

		public CoreExpressionTests()
		{
			Singleton<LocalizationHelper>.Instance.LoadAssembly(typeof(BatchListExpressionContext).Assembly);
			Directory.CreateDirectory(_folder);
			_images = new[] { "a.png", "b.png", "c.png" }.Select(n =>
			{
				var bitmap = new Bitmap(40, 30);
				bitmap.Save(Path.Combine(_folder, n), ImageFormat.Png);
				return new BatchImage(bitmap, Path.Combine(_folder, n));
			}).ToArray();
		}

		public void Dispose()
		{
			foreach (var image in _images)
				image.Dispose();
			Directory.Delete(_folder, true);
		}

		private static T Context<T>(BatchImage current, BatchImage[] images) where T : ExpressionContext, new()
		{
			var context = new T();
			context.SetData((IProfile) null, current, images);
			return context;
		}

		/// <summary>
		/// Initialize would find the expressions by scanning every loaded type, which fails under
		/// Mono on the plug-in types, so each expression is given its context here.
		/// </summary>
		private static TExpression Expression<TExpression>(ExpressionContext context) where TExpression : IExpression, new()
		{
			var expression = new TExpression();
			expression.InitializeExpression(context);
			return expression;
		}

		private static object Resolve<TExpression>(ExpressionContext context, params string[] parameters) where TExpression : IExpression, new()
		{
			return Expression<TExpression>(context).Resolve(parameters);
		}

		[Fact]
		public void BatchList_DescribesTheListAroundTheCurrentImage()
		{
			var context = Context<BatchListExpressionContext>(_images[1], _images);

			Assert.Equal(3, Resolve<CountExpression>(context));
			Assert.Equal(_images[0].Filename, Resolve<FirstImagePathExpression>(context));
			Assert.Equal(_images[2].Filename, Resolve<LastImagePathExpression>(context));
			Assert.Equal(2, Resolve<GetCurrentImageIndexExpression>(context));
			Assert.Equal(_images[0].Filename, Resolve<GetImagePathByIndexExpression>(context, "0"));
			Assert.Null(Resolve<GetImagePathByIndexExpression>(context, "3"));
			Assert.Equal(_images[2].Filename, Resolve<NextImagePathExpression>(context));
			Assert.Equal(_images[0].Filename, Resolve<PreviousImagePathExpression>(context));
		}

		[Fact]
		public void BatchList_GivesThePlaceholderPastEitherEnd()
		{
			Assert.Equal("none", Resolve<NextImagePathExpression>(Context<BatchListExpressionContext>(_images[2], _images), "none"));
			Assert.Equal("none", Resolve<PreviousImagePathExpression>(Context<BatchListExpressionContext>(_images[0], _images), "none"));
			Assert.Null(Resolve<PreviousImagePathExpression>(Context<BatchListExpressionContext>(_images[0], _images)));
		}

		[Fact]
		public void OriginalImage_DescribesTheInputFile()
		{
			var context = Context<OriginalImageExpressionContext>(_images[0], _images);

			Assert.Equal("a.png", Resolve<FileNameExpression>(context));
			Assert.Equal(".png", Resolve<FileExtensionExpression>(context));
			Assert.Equal(_folder, Resolve<FileDirectoryExpression>(context));
			Assert.Equal(_images[0].Filename, Resolve<FileFullNameExpression>(context));
			Assert.Equal(new FileInfo(_images[0].Filename).Length.ToString(), Resolve<FileSizeExpression>(context));
			Assert.Equal("40", Resolve<WidthExpression>(context));
			Assert.Equal("30", Resolve<HeightExpression>(context));
		}

		[Fact]
		public void EmbeddedEnglishXml_ResolvesCoreIds()
		{
			var helper = Singleton<LocalizationHelper>.Instance;
			var context = Context<BatchListExpressionContext>(_images[0], _images);
			var byIndex = Expression<GetImagePathByIndexExpression>(context);

			Assert.Equal("bulkWaterMarkApp", helper.GetModuleNameForType(typeof(BatchListExpressionContext)));
			Assert.Equal("Batch list", helper.ResolveLocalization("bulkWaterMarkApp", "Expressions.BatchList"));
			Assert.Equal("Information about the images in the batch list.", helper.ResolveLocalization("bulkWaterMarkApp", "Expressions.BatchList.Description"));
			Assert.Equal("Path of the image at the given position in the batch list.", byIndex.Description);
			Assert.Equal("Position in the batch list, counted from 0.", byIndex.ParameterAttributes.Single().Description);
			Assert.Equal("Input file name with extension", helper.ResolveLocalization("bulkWaterMarkApp", "Wizard.Output.Renaming.Variables.InputFileName"));
		}
	}
}
