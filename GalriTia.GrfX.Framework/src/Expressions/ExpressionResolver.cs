using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using GalriTia.Common.Base;
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.Composition;
using GalriTia.GrfX.Framework.Generators;
using GalriTia.GrfX.Framework.PlugIns.Interfaces;

namespace GalriTia.GrfX.Framework.Expressions
{
    /// <summary>
    /// Resolves the placeholders of a text for the layers of one profile: free text with
    /// {Context.Name} and {Context.Name(p1, p2, ...)}, where "{{" and "}}" stand for braces and,
    /// inside a parameter list, "((" and "))" for parentheses. Parameters may hold placeholders of
    /// their own, which are resolved first.
    /// </summary>
    public class ExpressionResolver
    {
        private static readonly object _contextsLock = new object();
        private static List<ExpressionContext> _contexts;

        private readonly Profile _profile;
        private readonly List<ExpressionAttribution> _attributions = new List<ExpressionAttribution>();
        private BatchImage _currentBatchImage;

        public ExpressionResolver(Profile profile)
        {
            _profile = profile;
            ResolveAsync = true;
        }

        /// <summary>
        /// The contexts of all expression plug-ins, one shared instance each.
        /// </summary>
        public static IEnumerable<ExpressionContext> Contexts
        {
            get
            {
                lock (_contextsLock)
                {
                    return _contexts ?? (_contexts = LoadContexts());
                }
            }
            internal set
            {
                lock (_contextsLock)
                {
                    _contexts = value.ToList();
                }
            }
        }

        /// <summary>
        /// The batch image that the expressions read; null in the editor before an image is chosen.
        /// </summary>
        public BatchImage CurrentBatchImage
        {
            get { return _currentBatchImage; }
            set
            {
                if (_currentBatchImage != value)
                    _attributions.Clear();
                _currentBatchImage = value;
            }
        }

        public IEnumerable<BatchImage> BatchImages { get; set; }

        public bool ResolveAsync { get; set; }

        /// <summary>
        /// The attributions that the contexts asked for while the current batch image was resolved.
        /// </summary>
        public IEnumerable<ExpressionAttribution> Attributions
        {
            get { return _attributions.ToList(); }
        }

        /// <summary>
        /// Returns the text with its placeholders resolved and adds one ExpressionInfo a placeholder.
        /// With throwOnError an error throws an ExpressionException whose span starts at the context
        /// name; without it the placeholder stays as it is written.
        /// </summary>
        public string ResolveExpression(Layer layer, string expressionText, List<ExpressionInfo> expressionInfos, bool throwOnError)
        {
            if (string.IsNullOrEmpty(expressionText))
                return expressionText;
            return ResolveText(layer, expressionText, 0, false, expressionInfos, throwOnError);
        }

        public void ResetContexts()
        {
            foreach (var context in Contexts)
                context.ResetData();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<ExpressionContext> LoadContexts()
        {
            return Singleton<PlugInHelper>.Instance.GetPlugInsOfType<IExpressionsPlugIn>()
                .Select(p => p.GetInstance<ExpressionContext>()).ToList();
        }

        private string ResolveText(Layer layer, string text, int offset, bool isParameter, List<ExpressionInfo> expressionInfos, bool throwOnError)
        {
            var result = new StringBuilder();
            for (var i = 0; i < text.Length; i++)
            {
                var c = text[i];
                var next = i + 1 < text.Length ? text[i + 1] : '\0';
                if ((c == '{' || c == '}' || (isParameter && (c == '(' || c == ')'))) && next == c)
                {
                    result.Append(c);
                    i++;
                }
                else if (c == '{')
                {
                    var end = FindPlaceholderEnd(text, i);
                    if (end < 0)
                    {
                        if (throwOnError)
                            throw Error("Expressions.Exceptions.Syntax", offset + i + 1, text.Length - i - 1);
                        result.Append(text, i, text.Length - i);
                        break;
                    }
                    var placeholder = text.Substring(i + 1, end - i - 1);
                    try
                    {
                        result.Append(ResolvePlaceholder(layer, placeholder, offset + i + 1, expressionInfos, throwOnError));
                    }
                    catch (ExpressionException)
                    {
                        if (throwOnError)
                            throw;
                        result.Append(text, i, end - i + 1);
                    }
                    i = end;
                }
                else
                {
                    result.Append(c);
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Index of the brace that closes the placeholder opened at start, or -1.
        /// </summary>
        private static int FindPlaceholderEnd(string text, int start)
        {
            var depth = 0;
            for (var i = start; i < text.Length; i++)
            {
                if (text[i] == '{')
                    depth++;
                else if (text[i] == '}' && --depth == 0)
                    return i;
            }
            return -1;
        }

        private string ResolvePlaceholder(Layer layer, string placeholder, int offset, List<ExpressionInfo> expressionInfos, bool throwOnError)
        {
            var parenthesis = placeholder.IndexOf('(');
            var name = (parenthesis < 0 ? placeholder : placeholder.Substring(0, parenthesis)).Trim();
            var nameParts = name.Split('.');
            if (nameParts.Length != 2 || nameParts.Any(string.IsNullOrWhiteSpace) ||
                (parenthesis >= 0 && !placeholder.TrimEnd().EndsWith(")")))
                throw Error("Expressions.Exceptions.Syntax", offset, placeholder.Length);

            var context = Contexts.FirstOrDefault(c => string.Equals(c.Name, nameParts[0], StringComparison.OrdinalIgnoreCase));
            if (context == null)
                throw Error("Expressions.Exceptions.UnknownContext", offset, placeholder.Length, nameParts[0]);

            IExpression expression;
            if (!context.ExpressionsDictionary.TryGetValue((nameParts[1] + "Expression").ToUpperInvariant(), out expression))
                throw Error("Expressions.Exceptions.UnknownExpression", offset, placeholder.Length, name);

            var parameters = new List<string>();
            if (parenthesis >= 0)
            {
                var parametersEnd = placeholder.LastIndexOf(')');
                var start = parenthesis + 1;
                foreach (var length in SplitParameters(placeholder, start, parametersEnd))
                {
                    var parameter = placeholder.Substring(start, length);
                    parameters.Add(ResolveText(layer, parameter, offset + start, true, expressionInfos, throwOnError).Trim());
                    start += length + 1;
                }
            }

            expressionInfos?.Add(new ExpressionInfo(context.Name, expression.Name, parameters));

            try
            {
                object value;
                lock (context)
                {
                    IEnumerable<ExpressionAttribution> attributions = layer != null
                        ? context.SetData(layer, CurrentBatchImage, BatchImages)
                        : context.SetData(_profile, CurrentBatchImage, BatchImages);
                    foreach (var attribution in attributions)
                        if (!_attributions.Any(a => a.Name == attribution.Name && a.Url == attribution.Url))
                            _attributions.Add(attribution);
                    value = expression.Resolve(parameters);
                }
                return Convert.ToString(value, CultureInfo.CurrentCulture) ?? string.Empty;
            }
            catch (ExpressionException exception)
            {
                if (exception.Length == 0)
                    exception.SetStartIndexLength(offset, placeholder.Length);
                throw;
            }
            catch (Exception exception)
            {
                throw new ExpressionException(exception.Message, exception, offset, placeholder.Length);
            }
        }

        /// <summary>
        /// The lengths of the comma separated parameters between start and end; commas inside
        /// nested placeholders do not separate.
        /// </summary>
        private static IEnumerable<int> SplitParameters(string text, int start, int end)
        {
            if (string.IsNullOrWhiteSpace(text.Substring(start, end - start)))
                yield break;
            var depth = 0;
            var parameterStart = start;
            for (var i = start; i < end; i++)
            {
                if (text[i] == '{')
                    depth++;
                else if (text[i] == '}')
                    depth--;
                else if (text[i] == ',' && depth == 0)
                {
                    yield return i - parameterStart;
                    parameterStart = i + 1;
                }
            }
            yield return end - parameterStart;
        }

        private static ExpressionException Error(string localizationId, int startIndex, int length, params object[] arguments)
        {
            var message = Singleton<LocalizationHelper>.Instance.ResolveLocalization("GrfX", localizationId);
            return new ExpressionException(string.Format(message, arguments), startIndex, length);
        }
    }
}
