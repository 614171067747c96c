using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Xml.Serialization;

namespace GalriTia.Common.Base
{
	/// <summary>
	/// PropertyObject with validation rules per property, reported through IDataErrorInfo. The
	/// rules of a property run in the order they were added and stop at the first that fails; its
	/// message is followed by "[WARNING]" or "[INFO]" for those severities.
	/// </summary>
	public class ValidatablePropertyObject<T> : PropertyObject, IDataErrorInfo where T : ValidatablePropertyObject<T>
	{
		#region Fields

		private readonly List<ValidationRule> _validationRules = new List<ValidationRule>();

		#endregion

		#region Properties

		public string this[string columnName]
		{
			get
			{
				ValidationRule rule;
				string message = Validate(columnName, out rule);
				if (message == null)
					return null;

				if (rule.Severity == ValidationSeverity.Warning)
					return message + "[WARNING]";
				if (rule.Severity == ValidationSeverity.Info)
					return message + "[INFO]";
				return message;
			}
		}

		/// <summary>
		/// The messages of all properties that fail, one per line; null when none fails.
		/// </summary>
		[XmlIgnore]
		public string Error
		{
			get
			{
				List<string> messages = PropertyNames.Select(p => this[p]).Where(m => m != null).ToList();
				return messages.Count == 0 ? null : string.Join(Environment.NewLine, messages);
			}
		}

		/// <summary>
		/// True when a property fails with Error severity; warnings and infos do not count.
		/// </summary>
		[XmlIgnore]
		public bool HasErrors
		{
			get
			{
				foreach (string propertyName in PropertyNames)
				{
					ValidationRule rule;
					if (Validate(propertyName, out rule) != null && rule.Severity == ValidationSeverity.Error)
						return true;
				}
				return false;
			}
		}

		private IEnumerable<string> PropertyNames
		{
			get { return _validationRules.Select(r => r.PropertyName).Distinct(); }
		}

		#endregion

		#region Methods

		protected void AddValidationRule<TProperty>(Expression<Func<T, TProperty>> property, Func<TProperty, bool> rule,
			string message, ValidationSeverity severity = ValidationSeverity.Error)
		{
			Func<T, TProperty> getValue = property.Compile();
			_validationRules.Add(new ValidationRule(GetPropertyName(property),
				o => rule(getValue(o)) ? null : message, severity));
		}

		protected void AddValidationRule<TProperty>(Expression<Func<T, TProperty>> property, Func<T, TProperty, bool> rule,
			Func<TProperty, string> message)
		{
			Func<T, TProperty> getValue = property.Compile();
			_validationRules.Add(new ValidationRule(GetPropertyName(property),
				o => rule(o, getValue(o)) ? null : message(getValue(o)), ValidationSeverity.Error));
		}

		/// <summary>
		/// Returns the message of the first failing rule of the property, or null.
		/// </summary>
		private string Validate(string propertyName, out ValidationRule failedRule)
		{
			foreach (ValidationRule rule in _validationRules.Where(r => r.PropertyName == propertyName))
			{
				string message = rule.Validate((T)this);
				if (message != null)
				{
					failedRule = rule;
					return message;
				}
			}
			failedRule = null;
			return null;
		}

		#endregion

		#region ValidationRule

		private class ValidationRule
		{
			public ValidationRule(string propertyName, Func<T, string> validate, ValidationSeverity severity)
			{
				PropertyName = propertyName;
				Validate = validate;
				Severity = severity;
			}

			public string PropertyName { get; private set; }

			/// <summary>
			/// Returns the message when the rule fails, otherwise null.
			/// </summary>
			public Func<T, string> Validate { get; private set; }

			public ValidationSeverity Severity { get; private set; }
		}

		#endregion
	}
}
