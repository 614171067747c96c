/*
 * Provides the base for named template expressions that a context resolves from a list of raw
 * string arguments. InitializeExpression must run before anything else: it derives the name, binds
 * the context, subscribes to DataReset, and reads, sorts, validates and localizes the parameter
 * attributes. Each Resolve call then, under a lock, clears the parsed values, converts the raw
 * arguments into ParameterValues by attribute (numbers become double, other values stay strings, a
 * multi-value parameter becomes a read-only list) and calls the subclass's OnResolve, which reads
 * them through the typed getters.
 */
namespace GalriTia.GrfX.Framework.Expressions
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Common.Base;
    using Common.Localization;

    public abstract class Expression<TContext, TOutput>
                        : IExpression<TContext, TOutput>, IExpression
        where TContext : ExpressionContext
    {
        public TContext Context { get; private set; }
        /// <summary>
        /// Set in InitializeExpression with single-valued parameters first; Usage, HasParameters
        /// and ParseParameters all read it, so they need initialization to have run.
        /// </summary>
        private ExpressionParameterAttribute[] _parameterAttributes;
        /// <summary>
        /// Filled anew on each Resolve, keyed by parameter name, or by "Parameter1", "Parameter2"
        /// and so on when no attributes are declared.
        /// </summary>
        protected Dictionary<string, object> ParameterValues { get; set; }
        /// <summary>
        /// Serializes Resolve calls on one instance, since they share ParameterValues.
        /// </summary>
        private readonly object _lockObject = new object();

        /// <summary>
        /// Example: mandatory Size and optional multi-value Items in context Img on class
        /// FooExpression give "{Img.Foo(Size, [Items...])}".
        /// </summary>
        public string Usage
        {
            get
            {
                var fullUsageForParameterInfoString = string.Empty;

                if (_parameterAttributes.Any() == false)
                {
                    return string.Format("{{{0}.{1}}}", Context.Name, Name);
                }
                for (var i = 0; i < _parameterAttributes.Length; i++)
                {
                    var parameterAttribute = _parameterAttributes[i];
                    if (parameterAttribute.IsMandatory)
                    {
                        fullUsageForParameterInfoString += parameterAttribute.SupportsMultipleValues == false ? parameterAttribute.Name : string.Format("{0}...", parameterAttribute.Name);
                    }
                    else
                    {
                        fullUsageForParameterInfoString += parameterAttribute.SupportsMultipleValues == false ? string.Format("[{0}]", parameterAttribute.Name) : string.Format("[{0}...]", parameterAttribute.Name);
                    }
                    if (i < _parameterAttributes.Length - 1)
                    {
                        fullUsageForParameterInfoString += ", ";
                    }
                }
                return string.Format("{{{0}.{1}({2})}}", Context.Name, Name, fullUsageForParameterInfoString);
            }
        }

        public IEnumerable<ExpressionParameterAttribute> ParameterAttributes
        {
            get
            {
                return _parameterAttributes;
            }
        }

        public bool SupportsAsync { get; private set; }
        ExpressionContext IExpression.Context { get { return Context; } }

        /// <summary>
        /// Localizes this object first, and the parameter attributes after they are sorted and
        /// checked; ParameterValues is created last.
        /// </summary>
        public void InitializeExpression(ExpressionContext context)
        {
            LocalizationHelper.Instance.LocalizeObject(this);

            var type = GetType();
            var typeName = type.Name;
            // LastIndexOf strips only the final occurrence, so "FooExpressionExpression" becomes
            // "FooExpression" and "ImageWidthExpression" becomes "ImageWidth".
            if (typeName.EndsWith("Expression") == false)
            {
                throw new InvalidOperationException(string.Format("Class name \"{0}\" must end with \"Expression\".", typeName));
            }

            // ReSharper disable once PossibleNullReferenceException
            Name = typeName.Remove(typeName.LastIndexOf("Expression", StringComparison.InvariantCulture));
            Context = (TContext)context;

            // Lets subclasses drop cached results when the context's data changes, through
            // OnDataReset.
            Context.DataReset += OnInternalDataReset;

            // OrderBy on a bool puts false first, so single-valued parameters come first, ordered
            // by Index, and any multi-value parameter comes last; this is the order Usage prints.
            _parameterAttributes = type.GetCustomAttributes(typeof(ExpressionParameterAttribute), false)
                                       .OfType<ExpressionParameterAttribute>()
                                       .OrderBy(p => p.SupportsMultipleValues)
                                       .ThenBy(p => p.Index)
                                       .ThenBy(p => p.IsMandatory)
                                       .ToArray();

            // At most one parameter may take multiple values, because it consumes all remaining
            // arguments.
            if (_parameterAttributes.Count(p => p.SupportsMultipleValues) > 1)
            {
                throw new InvalidOperationException(string.Format("Only a single parameter is allowed to support multiple values in expression {0}.", typeName));
            }

            // The sort above already puts a multi-value parameter last, so this check keeps that
            // ordering required.
            if (_parameterAttributes.Any(p => p.SupportsMultipleValues) &&
                _parameterAttributes.Last().SupportsMultipleValues == false)
            {
                throw new InvalidOperationException(string.Format("If a multiple values supporting parameter exists, it must be the last in expression {0}.", typeName));
            }

            // Parameter attributes are localized only when the type has a
            // LocalizedObjectAttribute, under the id prefix "<prefix>.<parameterName>".
            var localizedObjectAttribute = type.GetCustomAttributes(typeof(LocalizedObjectAttribute),false).OfType<LocalizedObjectAttribute>().SingleOrDefault();
            if (localizedObjectAttribute != null)
            {
                var moduleName = LocalizationHelper.Instance.GetModuleNameForType(type);
                foreach (var parameterAttribute in _parameterAttributes)
                {
                    var objectLocalizationIdPrefix = string.Format("{0}.{1}", localizedObjectAttribute.LocalizationIdPrefix, parameterAttribute.Name);
                    LocalizationHelper.Instance.LocalizeObject(parameterAttribute, moduleName, objectLocalizationIdPrefix);
                }
            }

            ParameterValues = new Dictionary<string, object>();
        }

        public TOutput Resolve(IEnumerable<string> parameters)
        {
            return Resolve(parameters, true);
        }

        /// <summary>
        /// The lock covers the clear, the parse and OnResolve together, so a concurrent call cannot
        /// replace the values while a subclass reads them.
        /// </summary>
        public TOutput Resolve(IEnumerable<string> parameters, bool resolveAsync)
        {
            lock (_lockObject)
            {
                ParameterValues.Clear();
                ParseParameters(parameters);
                return OnResolve();
            }
        }

        object IExpression.Resolve(IEnumerable<string> parameters)
        {
            return Resolve(parameters);
        }

        public string Name { get; protected set; }

        [LocalizedProperty]
        public string Description { get; protected set; }

        public bool HasParameters
        {
            get { return _parameterAttributes.Any(); }
        }

        protected abstract TOutput OnResolve();

        protected bool HasParameterValue(string parameterName)
        {
            return ParameterValues.ContainsKey(parameterName);
        }

        protected T GetParameterValue<T>(string parameterName)
        {
            return (T)ParameterValues[parameterName];
        }

        /// <summary>
        /// Number parameters are stored as boxed doubles, so they are unboxed as double before the
        /// cast; the cast truncates toward zero, so 2.9 gives 2 and -2.9 gives -2.
        /// </summary>
        protected int GetParameterValueAsInteger(string parameterName)
        {
            // ReSharper disable once PossibleInvalidCastException
            return (int)(double)ParameterValues[parameterName];
        }

        protected float GetParameterValueAsFloat(string parameterName)
        {
            return (float)(double)ParameterValues[parameterName];
        }

        protected double GetParameterValueAsDouble(string parameterName)
        {
            return (double)ParameterValues[parameterName];
        }

        protected decimal GetParameterValueAsDecimal(string parameterName)
        {
            return (decimal)(double)ParameterValues[parameterName];
        }

        protected string GetParameterValueAsString(string parameterName)
        {
            return ((string)ParameterValues[parameterName]);
        }

        /// <summary>
        /// Multi-value entries are stored as a ReadOnlyCollection&lt;object&gt;; OfType&lt;T&gt;
        /// silently drops elements of any other type.
        /// </summary>
        protected IEnumerable<T> GetMultiValueParameter<T>(string parameterName)
        {
            return ((IEnumerable<object>)ParameterValues[parameterName]).OfType<T>();
        }

        private void OnInternalDataReset(object sender, EventArgs eventArgs)
        {
            OnDataReset();
        }

        protected virtual void OnDataReset()
        {
        }

        /// <summary>
        /// Index is 1-based: a parameter with Index 2 reads the second argument, and a missing
        /// argument arrives as null for ParseParameter to judge.
        /// </summary>
        private void ParseParameters(IEnumerable<string> parameters)
        {
            if (_parameterAttributes.Any())
            {
                var parametersList = parameters.ToList();
                foreach (var parameterAttribute in _parameterAttributes)
                {
                    if (parameterAttribute.SupportsMultipleValues == false)
                    {
                        var rawParameterValue = parametersList.ElementAtOrDefault(parameterAttribute.Index - 1);
                        var parameterValue = ParseParameter(rawParameterValue, parameterAttribute);
                        if (parameterValue != null)
                        {
                            ParameterValues.Add(parameterAttribute.Name, parameterValue);
                        }
                    }
                    else
                    {
                        var isFirst = true;
                        // The multi-value parameter takes every argument from its Index onward, so
                        // with Index 2 and arguments a, b, c it receives b and c.
                        var rawParameterValues = parametersList.Skip(parameterAttribute.Index - 1).ToList();
                        if (rawParameterValues.Any() == false)
                        {
                            // If no parameter values are left, parse a missing value so the mandatory check applies,
                            // otherwise this multi value parameter would be missing.
                            rawParameterValues.Add(null);
                        }

                        var parameterValues = new List<object>();

                        // Only the first element is subject to the mandatory check; missing later
                        // elements are dropped.
                        foreach (var rawParameterValue in rawParameterValues)
                        {
                            var parameterValue = ParseParameter(rawParameterValue, parameterAttribute, isFirst);
                            if (parameterValue != null)
                            {
                                parameterValues.Add(parameterValue);
                            }
                            if (isFirst)
                            {
                                isFirst = false;
                            }
                        }

                        // The parameter is added even when its list is empty, so HasParameterValue
                        // returns true for it.
                        ParameterValues.Add(parameterAttribute.Name, parameterValues.AsReadOnly());
                    }
                }
            }
            else
            {
                // Without declared attributes the arguments are kept as raw strings; for example,
                // "a" and "b" become Parameter1 = "a" and Parameter2 = "b".
                var index = 0;
                foreach (var parameter in parameters)
                {
                    ParameterValues.Add(string.Format("Parameter{0}", ++index), parameter);
                }
            }
        }

        /// <summary>
        /// Returns null for an allowed missing value, a double for a Number parameter, and
        /// otherwise the raw string unchanged.
        /// </summary>
        private object ParseParameter(string rawParameterValue, ExpressionParameterAttribute parameterAttribute, bool isFirst = true)
        {
            if (rawParameterValue == null)
            {
                if (isFirst && parameterAttribute.IsMandatory)
                {
                    var exceptionMessage = LocalizationHelper.Instance.ResolveLocalization("GrfX", "Expressions.Exceptions.TooFewParameters", Name, parameterAttribute.Name);
                    throw new ExpressionException(exceptionMessage, ExpressionExceptionType.Error);
                }
                return null;
            }

            if (parameterAttribute.Type == ExpressionParameterType.Number)
            {
                var numberValue = double.NaN;
                // Invariant culture reads "," as a group separator, so "1,5" first parses as 15
                // and is corrected below to 1.5.
                if (double.TryParse(rawParameterValue, NumberStyles.Any, CultureInfo.InvariantCulture, out numberValue) == false)
                {
                    var exceptionMessage = LocalizationHelper.Instance.ResolveLocalization("GrfX", "Expressions.Exceptions.ParameterIsNotANumber", Name, parameterAttribute.Name);
                    throw new ExpressionException(exceptionMessage, ExpressionExceptionType.Error);
                }
                // allow "," as a decimal separator
                if (rawParameterValue.Contains(","))
                {
                    numberValue = Double.Parse(rawParameterValue.Replace(",", "."), CultureInfo.InvariantCulture);
                }
                return numberValue;
            }
            return rawParameterValue;
        }
    }
}
