using System;

namespace GalriTia.Common.Localization
{
  /// <summary>
  /// Enables a class to automatically refresh all properties afflicted with the <see cref="LocalizedPropertyAttribute"/>.
  /// </summary>
  [AttributeUsage (AttributeTargets.Class, AllowMultiple = false)]
  public class LocalizedObjectAttribute : Attribute
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="localizationIdPrefix">A prefix that is used in combination with the property name when resolving localization IDs. See <see cref="LocalizedPropertyAttribute"/> for an explanation of the ID scheme.</param>
    /// <param name="ignoredPropertyNames">An optional list of names of properties that shouldn't be updated.</param>
    public LocalizedObjectAttribute (string localizationIdPrefix, params string[] ignoredPropertyNames)
    {
      // The prefix and each property id are joined with ".", e.g. "Main" and "Title" give
      // "Main.Title"; an empty prefix is left out.
      LocalizationIdPrefix = localizationIdPrefix;
      IgnorePropertyNames = ignoredPropertyNames;
    }

    /// <summary>
    /// When empty, the module is taken from the LocalizedAssemblyAttribute of the type's assembly.
    /// </summary>
    public string Module { get; set; }

    /// <summary>
    /// Gets the current localization ID prefix.
    /// </summary>
    public string LocalizationIdPrefix { get; private set; }

    /// <summary>
    /// Gets a list of ignored property names.
    /// </summary>
    public string[] IgnorePropertyNames { get; private set; }
  }
}
