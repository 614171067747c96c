using System;
using GalriTia.Common.Localization;

namespace GalriTia.GrfX.Framework.Expressions
{
  /// <summary>
  /// Declares an expression parameter on a derived class of <see cref="ExpressionBase"/>.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  public class ExpressionParameterAttribute : Attribute
  {
    #region Properties
    /// <summary>
    /// Gets or sets the expression parameter name.
    /// </summary>
    /// <value>
    /// The name.
    /// </value>
    public string Name { get; set; }
    /// <summary>
    /// Gets or sets the expression parameter index.
    /// </summary>
    /// <value>
    /// The index.
    /// </value>
    public int Index { get; set; }
    /// <summary>
    /// Specifies whether the expression parameter is mandatory or not.
    /// </summary>
    /// <value>
    /// <b><c>true</c></b> if the expression parameter is mandatory, otherwise <b><c>false</c></b>.
    /// </value>
    public bool IsMandatory { get; set; }
    /// <summary>
    /// Gets or sets the expression parameter type.
    /// </summary>
    /// <value>
    /// The type.
    /// </value>
    public ExpressionParameterType Type { get; set; }
    /// <summary>
    /// Gets or sets the expression parameter description. This property is optional but recommended and can be localized.
    /// </summary>
    /// <value>
    /// The description.
    /// </value>
    [LocalizedProperty]
    public string Description { get; set; }
    /// <summary>
    /// Defines whether this parameter shall allow the user to set multiple values. Only applicable to a <see cref="ExpressionParameterType.String"/> parameter.
    /// </summary>
    /// <value>
    /// <b><c>true</c></b> if multiple values are allowed, otherwise <b><c>false</c></b> (which is the default value).
    /// </value>
    public bool SupportsMultipleValues { get; set; }
    #endregion
  }
}
