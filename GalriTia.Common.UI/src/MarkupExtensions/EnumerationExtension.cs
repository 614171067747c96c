using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Markup;
using GalriTia.Common.Base;
using GalriTia.Common.Localization;

namespace GalriTia.Common.UI.MarkupExtensions
{
    /// <summary>
    /// Supplies an enum's values to XAML, either as raw values or as value/description pairs.
    /// </summary>
    public class EnumerationExtension : MarkupExtension
    {
        private Type _enumType;
        private Array _rawEnumValues;
        private List<EnumerationValue> _enumValues;

        public EnumerationExtension(Type enumType)
        {
            if (enumType == null)
                throw new ArgumentNullException("enumType");

            InitializeEnumType(enumType);
        }

        /// <summary>
        /// Flag indicating whether the enumeration should be return as an array of raw enumeration
        /// values or as an array of EnumerationMember instances which encapsulate both the enumeration
        /// value as well as its description.
        /// </summary>
        public bool ReturnEnumerationMembers { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (!ReturnEnumerationMembers)
                return _rawEnumValues;

            return _enumValues;
        }

        /// <summary>
        /// Both result lists are built once here, so ProvideValue returns the same instances on
        /// every call.
        /// </summary>
        private void InitializeEnumType(Type enumType)
        {
            // Get the real enum type for nullable enums
            enumType = Nullable.GetUnderlyingType(enumType) ?? enumType;

            // Ensure that the codomain type is valid
            if (!enumType.IsEnum)
                throw new ArgumentException("Type must be an Enum.");

            _rawEnumValues = Enum.GetValues(enumType);
            _enumType = enumType;

            // Descriptions are resolved now, while the extension is being constructed.
            _enumValues = _rawEnumValues.Cast<object>().Select(enumValue => new EnumerationValue { Value = enumValue, Description = GetDescription(enumValue) }).ToList();
        }

        /// <summary>
        /// Without a DescriptionAttribute the member name is returned unchanged. OnGetDescription
        /// is only consulted when the attribute is present.
        /// </summary>
        private string GetDescription(object enumValue)
        {
            var descriptionAttribute =
                _enumType.GetField(enumValue.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault()
                as DescriptionAttribute;

            if (descriptionAttribute == null)
                return enumValue.ToString();
            return OnGetDescription(descriptionAttribute.Description);
        }

        /// <summary>
        /// Override to transform attribute text, for example by translating it.
        /// </summary>
        protected virtual string OnGetDescription(string description)
        {
            return description;
        }
    }

    public class EnumerationValue
    {
        /// <summary>
        /// The enumeration value as defined in the Enum.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// The description text applied on the enumeration value.
        /// </summary>
        public string Description { get; set; }

        public override string ToString()
        {
            return Description;
        }
    }

    /// <summary>
    /// The attribute text is treated as a localization id within Module. Members are always
    /// returned, so lists show the translated descriptions.
    /// </summary>
    public class LocalizedEnumerationExtension : EnumerationExtension
    {
        public string Module { get; set; }
        public LocalizedEnumerationExtension(Type enumType)
            : base(enumType)
        {
            ReturnEnumerationMembers = true;
        }

        protected override string OnGetDescription(string description)
        {
            return Singleton<LocalizationHelper>.Instance.ResolveLocalization(Module, description);
        }
    }
}
