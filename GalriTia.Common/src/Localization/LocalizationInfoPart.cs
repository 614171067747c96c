using System.Collections.Generic;

namespace GalriTia.Common.Localization
{
  /// <summary>
  /// Represents a part of <see cref="LocalizationInfo"/> defined by an XML element carrying both the language and the module name.
  /// </summary>
  public class LocalizationInfoPart
  {
    /// <summary>
    /// Parts share the dictionary instance with the caller; the strings are also merged into the
    /// given LocalizationInfo separately.
    /// </summary>
    internal LocalizationInfoPart (LocalizationInfo localizationInfo, string moduleName, Dictionary<string, string> localizationStrings, string author)
    {
      LocalizationInfo = localizationInfo;
      ModuleName = moduleName;
      LocalizationStrings = localizationStrings;
      Author = author;
    }

    public LocalizationInfo LocalizationInfo { get; private set; }

    /// <summary>
    /// The name of the module.
    /// </summary>
    public string ModuleName { get; private set; }

    /// <summary>
    /// Gets a dictionary containing all local language strings identified by some name.
    /// </summary>
    public Dictionary<string, string> LocalizationStrings { get; private set; }

    /// <summary>
    /// Author as read from the XML element, required to be non-empty by the parser.
    /// </summary>
    public string Author { get; private set; }
  }
}
