/*
 * Writes localized text into an object's writable string properties that are marked with
 * LocalizedPropertyAttribute, resolving each value through LocalizationHelper. Every object
 * handled this way is remembered by a weak reference in a static table. Refresh, which
 * LocalizationHelper calls after the active localization changes, replays the stored module,
 * prefix and ignore list on each living object and drops collected ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace GalriTia.Common.Localization
{
  internal static class LocalizedObjectHelper
  {
    /// <summary>
    /// Stores the arguments of one Localize call so Refresh can repeat it.
    /// </summary>
    private class CachedLocalizedObject
    {
      /// <summary>
      /// Only a weak reference is held, so registration does not keep the object alive; the module
      /// is the one the object was localized with.
      /// </summary>
      public CachedLocalizedObject (object obj, string module, string localizationIdPrefix, params string[] ignoredPropertyNames)
      {
        Module = module;
        Reference = new WeakReference (obj);
        LocalizationIdPrefix = localizationIdPrefix;
        IgnoredPropertyNames = ignoredPropertyNames;
      }

      public string Module { get; private set; }
      public string LocalizationIdPrefix { get; private set; }
      public WeakReference Reference { get; private set; }
      public string[] IgnoredPropertyNames { get; private set; }
    }

    /// <summary>
    /// Keyed by GetHashCode; an object whose hash is already present is localized but not stored
    /// again, so its first module, prefix and ignore list stay in use.
    /// </summary>
    private static readonly Dictionary<int, CachedLocalizedObject> LocalizedObjects = new Dictionary<int, CachedLocalizedObject>();

    public static void Localize (object obj)
    {
      var objectType = obj.GetType();
      var attribute = objectType.GetCustomAttributes (typeof (LocalizedObjectAttribute), false).OfType<LocalizedObjectAttribute>().SingleOrDefault();
      if (attribute == null)
        return;

      // The attribute's Module wins; otherwise the module of the type's assembly is used, which is
      // null when LocalizationHelper has no LocalizedAssemblyAttribute recorded for that assembly.
      var module = string.IsNullOrEmpty (attribute.Module) ? LocalizationHelper.Instance.GetModuleNameForType (objectType) : attribute.Module;

      Localize (obj, module, attribute.LocalizationIdPrefix, attribute.IgnorePropertyNames);
    }

    /// <summary>
    /// The params array arrives empty here, so no property is ignored.
    /// </summary>
    public static void Localize (object obj, string localizationIdPrefix)
    {
      Localize (obj, LocalizationHelper.Instance.GetModuleNameForType (obj.GetType()), localizationIdPrefix);
    }

    public static void Localize (object obj, string module, string localizationIdPrefix, params string[] ignoredPropertyNames)
    {
      var stringType = typeof (string);
      var properties = obj.GetType().GetProperties (BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy | BindingFlags.Instance).Where (
        p => p.CanWrite && !ignoredPropertyNames.Contains (p.Name) && p.PropertyType == stringType).ToList();
      var localizedPropertiesAttributeType = typeof (LocalizedPropertyAttribute);
      var localizedProperties = new Dictionary<PropertyInfo, LocalizedPropertyAttribute>();

      foreach (var property in properties)
      {
        // Attributes inherited from overridden properties count too.
        var attributes = property.GetCustomAttributes (localizedPropertiesAttributeType, true).OfType<LocalizedPropertyAttribute>().ToList();
        if (attributes.Any())
          localizedProperties.Add (property, attributes.Single());
      }

      // Objects without marked properties stop here and are never stored for Refresh.
      if (!localizedProperties.Any())
        return;

      foreach (var propertyInfo in localizedProperties.Keys)
      {
        var localizedPropertyAttribute = localizedProperties[propertyInfo];

        var localizationId = localizedPropertyAttribute.LocalizationId ?? propertyInfo.Name;
        // Empty parts are dropped: prefix "Main" with id "Title" gives "Main.Title", while an
        // empty LocalizationId, which is not null, leaves just "Main".
        string id = string.Join (".", new[] { localizationIdPrefix, localizationId }.Where (s => !string.IsNullOrEmpty (s)).ToArray());

        // The property's own module, when it names one, stands before the object's. A null module
        // makes ResolveLocalization search all modules by id suffix.
        propertyInfo.SetValue (obj, LocalizationHelper.Instance.ResolveLocalization (localizedPropertyAttribute.Module ?? module, id), null);
      }

      if (!LocalizedObjects.ContainsKey (obj.GetHashCode()))
        LocalizedObjects.Add (obj.GetHashCode(), new CachedLocalizedObject (obj, module, localizationIdPrefix, ignoredPropertyNames));
    }

    public static void Refresh()
    {
      // Copied first because entries of collected objects are removed from the dictionary inside
      // the loop.
      var enumerable = LocalizedObjects.ToList();
      foreach (var kvp in enumerable)
      {
        var value = kvp.Value;
        var reference = value.Reference;
        if (reference.IsAlive)
          Localize (reference.Target, value.Module, value.LocalizationIdPrefix, value.IgnoredPropertyNames);
        else
          LocalizedObjects.Remove (kvp.Key);
      }
    }
  }
}
