using System.Collections.Generic;
using System.Linq;
using GalriTia.Common.Base;

namespace GalriTia.Common.Localization
{
  /// <summary>
  /// Defines a language with module and its localization strings. Instances are normally created by the <see cref="LocalizationHelper"/>.
  /// </summary>
  public class LocalizationInfo : NotificationObject
  {
    private readonly List<string> _supportedModules = new List<string>();
    /// <summary>
    /// Author order follows load order; duplicates are not added.
    /// </summary>
    private List<string> _authors;

    internal LocalizationInfo (string languageName, string twoLetterIsoLanguageName, string version)
    {
      LanguageName = languageName;
      TwoLetterIsoLanguageName = twoLetterIsoLanguageName;
      Version = version;
      LocalizationStrings = new Dictionary<string, string>();
      _authors = new List<string>();
    }

    /// <summary>
    /// Defines the name of the language as it should appear in the user interface.
    /// </summary>
    public string LanguageName { get; private set; }

    /// <summary>
    /// Gets the ISO two-letter name of the language.
    /// </summary>
    public string TwoLetterIsoLanguageName { get; private set; }

    public string Version { get; private set; }

    /// <summary>
    /// Gets a dictionary containing all language strings identified by strings.
    /// </summary>
    public Dictionary<string, string> LocalizationStrings { get; private set; }

    public string Authors
    {
      get { return string.Join (", ", _authors.ToArray()); }
    }

    public string SupportedModules
    {
      get { return string.Join (", ", _supportedModules.ToArray()); }
    }

    /// <summary>
    /// Existing keys keep their first value, so earlier loaded files take precedence. "Authors" is
    /// raised even when nothing changed.
    /// </summary>
    internal void AddLanguageStrings (string moduleName, Dictionary<string, string> localizationStrings, string author)
    {
      if (!_supportedModules.Contains (moduleName))
      {
        _supportedModules.Add (moduleName);
        OnNotifyPropertyChanged ("SupportedModules");
      }

      foreach (var localizationString in localizationStrings)
      {
        if (!LocalizationStrings.ContainsKey (localizationString.Key))
          LocalizationStrings.Add (localizationString.Key, localizationString.Value);
      }

      if (!_authors.Contains (author))
        _authors.Add (author);
      OnNotifyPropertyChanged ("Authors");
    }

    public override string ToString()
    {
      // A localization whose only author is "GalriTia" shows the plain language name; otherwise the
      // authors are appended, e.g. "Deutsch (© A, B)".
      if (_authors.Count == 1 && _authors.Single() == "GalriTia")
        return LanguageName;
      return string.Format ("{0} (© {1})", LanguageName, _authors.Aggregate ((joined, author) => joined + ", " + author));
    }
  }
}
