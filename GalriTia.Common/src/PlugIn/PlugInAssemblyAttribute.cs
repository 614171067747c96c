using System;
using System.Reflection;
using GalriTia.Common.Base;

namespace GalriTia.Common.PlugIn
{
  /// <summary>
  /// Use this attribute for all Assemblies containing plugins for GalriTiaApp.
  /// </summary>
  /// <example>
  /// [assembly:PlugInAssembly]
  /// </example>
  [AttributeUsage (AttributeTargets.Assembly)]
  public class PlugInAssemblyAttribute : Attribute
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public PlugInAssemblyAttribute()
    {
    }
  }
}
