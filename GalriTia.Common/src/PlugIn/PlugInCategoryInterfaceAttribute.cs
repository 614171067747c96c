using System;

namespace GalriTia.Common.PlugIn
{
  /// <summary>
  /// Defines additional but optional information about a plugin base interface as visible in the plugs view under tab <b>more..</b>. Usually plugin builders deal with a simple technical name such as IWebSearch but customers prefer a more userfriendly and localized name such as <b>Web Search</b>. With each plugin category all of its nested plugins are listed.
  /// </summary>
  [AttributeUsage (AttributeTargets.Interface, AllowMultiple = false)]
  public class PlugInCategoryInterfaceAttribute : Attribute
  {
    /// <summary>
    /// Defines a name that should be displayed instead of the inferior interface type's name.
    /// </summary>
    public string CategoryName { get; set; }

    /// <summary>
    /// Defines a reference to a localization ID containing the human readable, localized name for this category.
    /// </summary>
    public string CategoryNameLocalizationId { get; set; }

    /// <summary>
    /// Defines the localization module for resolving language strings from CategoryNameLocalizationId.
    /// </summary>
    public string LocalizationModule { get; set; }

    /// <summary>
    /// Optional: Defines a path to an image resource that is shown as an icon for this category an all its descendant plugins.
    /// </summary>
    public string IconImageSourcePath { get; set; }

    /// <summary>
    /// When true the category that corresponds to the type of plugin base interface is hidden in the UI (see section more..).
    /// </summary>
    public bool HideCategory { get; set; }
  }
}
