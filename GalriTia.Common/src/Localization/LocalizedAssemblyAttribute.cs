using System;
using System.Collections.Generic;

namespace GalriTia.Common.Localization
{
  /// <summary>
  /// Use this attribute to define relations between modules and assemblies and make them be handled by <see cref="LocalizationHelper"/>.
  /// </summary>
  [AttributeUsage (AttributeTargets.Assembly)]
  public class LocalizedAssemblyAttribute : Attribute
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="module">Name of the module.</param>
    /// <param name="files">List of language files. Each file defines additional language strings for a specific language as defined inside of each file. <see cref="LocalizationInfoPart"/> explains the structures for these files.</param>
    public LocalizedAssemblyAttribute (string module, params string[] files)
    {
      // Module is the prefix of every key loaded for this assembly, in the form "[module]_$_[id]",
      // and also the file name prefix for external files.
      Module = module;
      // Each entry is matched as a substring "entry_" against manifest resource names ending in
      // ".xml"; an entry with no match makes loading throw.
      Files = files;
    }

    public string Module { get; private set; }

    public IEnumerable<string> Files { get; private set; }
  }
}
