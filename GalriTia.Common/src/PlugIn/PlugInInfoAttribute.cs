using System;

namespace GalriTia.Common.PlugIn
{
  /// <summary>
  /// Describes a concrete plug-in class. The name is also the localization id of its display name.
  /// </summary>
  [AttributeUsage (AttributeTargets.Class, AllowMultiple = false)]
  public class PlugInInfoAttribute : Attribute
  {
    public PlugInInfoAttribute (string name, string version)
    {
      Name = name;
      Version = version;
    }

    /// <summary>
    /// For a plug-in whose base class carries no BasePlugInInfoAttribute.
    /// </summary>
    public PlugInInfoAttribute (string name, string version, PlugInType plugInType)
      : this (name, version)
    {
      PlugInType = plugInType;
    }

    public string Name { get; private set; }

    public string Version { get; private set; }

    /// <summary>
    /// Null when the type comes from the BasePlugInInfoAttribute of the base class.
    /// </summary>
    public PlugInType? PlugInType { get; private set; }

    /// <summary>
    /// Path of the icon inside the plug-in's assembly, e.g. "Resources/tag.png".
    /// </summary>
    public string IconImageSourcePath { get; set; }

    /// <summary>
    /// ResourceDictionary subclass with the plug-in's settings templates, given by type or by class name.
    /// </summary>
    public Type PlugInUIResourceDictionaryType { get; set; }

    public string PlugInUIResourceDictionaryTypeName { get; set; }

    public int SortIndex { get; set; }

    public string HelpPageUri { get; set; }

    public bool IsDefault { get; set; }
  }
}
