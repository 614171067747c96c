using System;

namespace GalriTia.Common.Localization
{
  /// <summary>
  /// Use this attribute in classes affected by <see cref="LocalizedObjectAttribute"/>.
  /// </summary>
  [AttributeUsage (AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
  public class LocalizedPropertyAttribute : Attribute
  {
    /// <summary>
    /// Defines an alternative module other than the module set in <see cref="LocalizedObjectAttribute"/>.
    /// </summary>
    public string Module { get; set; }

    /// <summary>
    /// Defines an alternative localization ID. By default the name of a property is taken as an ID.
    /// </summary>
    public string LocalizationId { get; set; }
  }
}
