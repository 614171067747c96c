using System;
using System.Collections.Generic;
using System.IO;
using GalriTia.GrfX.Framework.Expressions;
using GalriTia.GrfX.Framework.Expressions.ExifExpressions;
using GalriTia.GrfX.Framework.Generators;
using Xunit;

namespace GalriTia.Tests.Framework
{
	/// <summary>
	/// The expression language as a layer's text goes through it, with the built-in contexts.
	/// </summary>
	public class ExpressionResolverTests
	{
		static ExpressionResolverTests()
		{
			var contexts = new ExpressionContext[]
			{
				new CommonExpressionContext(), new MathExpressionContext(), new LogicExpressionContext(),
				new VariablesExpressionContext(), new ExifExpressionContext(), new GeoExpressionContext()
			};
			foreach (var context in contexts)
				context.Initialize();
			ExpressionResolver.Contexts = contexts;
			new ExpressionResolver(null).ResetContexts();
		}

		private static string Resolve(string text, List<ExpressionInfo> infos = null, BatchImage batchImage = null)
		{
			var resolver = new ExpressionResolver(null) { CurrentBatchImage = batchImage };
			return resolver.ResolveExpression(null, text, infos ?? new List<ExpressionInfo>(), true);
		}

		[Fact]
		public void Resolve_EachBuiltInContext()
		{
			var infos = new List<ExpressionInfo>();
			var text = Resolve("Sum {Math.Add(1, 2, 3.5)}, {Logic.IfGreaterThan(3, 2, big, small)}{Variables.Set(v, x)}{Variables.Get(v)} {Common.DateTimeWithFormat(yyyy)}", infos);

			Assert.Equal("Sum " + 6.5 + ", bigx " + DateTime.Now.Year, text);
			Assert.Equal(5, infos.Count);
			Assert.Equal("Math", infos[0].ContextName);
			Assert.Equal("Add", infos[0].Name);
			Assert.Equal(new[] { "1", "2", "3.5" }, infos[0].Parameters);
		}

		[Fact]
		public void Resolve_NestedPlaceholdersFirst_AndEscapes()
		{
			Assert.Equal("{7}", Resolve("{{{Math.Add({Math.Add(1, 2)}, 4)}}}"));
			Assert.Equal("b(c)", Resolve("{Logic.If(a, a, b((c)))}"));
		}

		[Theory]
		[InlineData("ab {Foo.Bar}", 4, 7)]
		[InlineData("{Math.Nothing(1)}", 1, 15)]
		[InlineData("x {Math.Add(one, 1)}", 3, 16)]
		[InlineData("{Math.Add(1, 2}", 1, 13)]
		public void Resolve_Error_SpanStartsAtContextName(string text, int startIndex, int length)
		{
			var exception = Assert.Throws<ExpressionException>(() => Resolve(text));

			Assert.Equal(ExpressionExceptionType.Error, exception.Type);
			Assert.Equal(startIndex, exception.StartIndex);
			Assert.Equal(length, exception.Length);
			Assert.False(string.IsNullOrEmpty(exception.Message));
		}

		[Fact]
		public void Resolve_WithoutThrowOnError_KeepsThePlaceholder()
		{
			var infos = new List<ExpressionInfo>();
			var resolver = new ExpressionResolver(null);

			Assert.Equal("a {Foo.Bar} 3", resolver.ResolveExpression(null, "a {Foo.Bar} {Math.Add(1, 2)}", infos, false));
			Assert.Single(infos);
		}

		[Fact]
		public void Resolve_Exif_ReadsTheBatchImage()
		{
			var fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".jpg");
			File.WriteAllBytes(fileName, ExifTests.JpegWithExif());
			try
			{
				Assert.Equal("Maker", Resolve("{Exif.Make}", batchImage: new BatchImage(fileName)));
			}
			finally
			{
				File.Delete(fileName);
			}
		}

		[Fact]
		public void Resolve_Geo_AnswersWithItsLicenceNotice()
		{
			var exception = Assert.Throws<ExpressionException>(() => Resolve("{Geo.City}"));

			Assert.Equal(ExpressionExceptionType.Info, exception.Type);
			Assert.Contains("City", exception.Message);
		}
	}
}
