using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using GalriTia.Common.Base;
using GalriTia.Common.Localization;

namespace GalriTia.Common.PlugIn
{
  /// <summary>
  /// Represents an interface that is used by IPlugIn implementers. Such an interface creates the basis of a plugin category of the plugin view. It's used to create more broad features including the definition of the IPlugIn interface.
  /// </summary>
  public class PlugInCategory
  {
    private readonly Type _plugInBaseInterfaceType;

    internal PlugInCategory (Type plugInBaseInterfaceType)
    {
      _plugInBaseInterfaceType = plugInBaseInterfaceType;

      // The interface type must carry exactly one PlugInCategoryInterfaceAttribute, otherwise
      // Single throws.
      var attribute = (PlugInCategoryInterfaceAttribute)plugInBaseInterfaceType.GetCustomAttributes (typeof(PlugInCategoryInterfaceAttribute), true).Single();

      if (!string.IsNullOrEmpty (attribute.CategoryNameLocalizationId))
        LocalizationHelper.Instance.LocalizeObject (this, string.IsNullOrEmpty (attribute.LocalizationModule) ? LocalizationHelper.Instance.GetModuleNameForType (plugInBaseInterfaceType) : attribute.LocalizationModule, attribute.CategoryNameLocalizationId);
      else
        Name = attribute.CategoryName;

      if (string.IsNullOrEmpty (attribute.IconImageSourcePath))
        Icon = PlugInBase.StandardIconImageSource;
      else
      {
        try
        {
          var source = string.Format ("pack://application:,,,/{0};component/{1}", plugInBaseInterfaceType.Assembly.GetName().Name, attribute.IconImageSourcePath);
          Icon = (ImageSource)new ImageSourceConverter().ConvertFrom (new Uri (source));
        }
        catch
        {
          Icon = PlugInBase.StandardIconImageSource;
        }
      }
      IsHidden = attribute.HideCategory;
    }

    [LocalizedProperty (LocalizationId = "")]
    public string Name { get; protected set; }

    /// <summary>
    /// Gets a list of all plugins associated to the current category. The plugins always match the type of base plugin interface. Therefore, the plugin list won't contain other plugins with base plugin interfaces that are derived from the one given by <see cref="PlugInBaseInterfaceType"/>.
    /// </summary>
    public IEnumerable<IPlugIn> PlugIns
    {
      get
      {
        // Evaluated on every access, so the list reflects the current plug-ins sorted by display
        // name.
        return PlugInHelper.Instance.PlugIns.Where (p => _plugInBaseInterfaceType.IsInstanceOfType (p)).OrderBy (p => p.DisplayName);
      }
    }

    /// <summary>
    /// Gets the icon .
    /// </summary>
    public ImageSource Icon { get; private set; }

    /// <summary>
    /// True if the category is supposed to be hidden from the endusers.
    /// </summary>
    public bool IsHidden { get; private set; }

    public Type PlugInBaseInterfaceType
    {
      get { return _plugInBaseInterfaceType; }
    }
  }
}
