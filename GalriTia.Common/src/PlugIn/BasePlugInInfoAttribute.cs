using System;

namespace GalriTia.Common.PlugIn
{
  /// <summary>
  /// Defines additional but optional information about a base plugin interface type.
  /// </summary>
  public class BasePlugInInfoAttribute : Attribute
  {
    private readonly PlugInType _plugInType;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="plugInType">Defines the plugin type of the new base plugin interface. This turns a normal interface into a base plugin interface.</param>
    public BasePlugInInfoAttribute (PlugInType plugInType)
    {
      // The plug-in type is only readable inside this assembly.
      _plugInType = plugInType;
    }

    internal PlugInType PlugInType
    {
      get { return _plugInType; }
    }
  }
}
