using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;
using Microsoft.Win32;
using GalriTia.Common.Base;

namespace GalriTia.Common.Localization
{
  /// <summary>
  /// Handles localization/internazionalization. This way the GUI can be translated to any country's language.
  /// </summary>
  public class LocalizationHelper : Singleton<LocalizationHelper>
  {
    /// <summary>
    /// Use this to prevent the localization service from initializing. For example, during unit testing the WPF thread disappears which causes exceptions in <see cref="OnCreated"/>.
    /// </summary>
    public static bool Initialize
    {
      get
      {
        return _initialize;
      }

      set
      {
        _initialize = value;
      }
    }

    /// <summary>
    /// Read only in OnCreated, so setting it after the singleton has been created has no effect.
    /// </summary>
    private static bool _initialize = true;

    private CultureInfo _currentCultureInfo;
    private LocalizationInfo _activeLocalization;
    private LocalizationInfo _defaultLocalization;
    private List<LocalizationInfo> _availableLocalizations;
    private Dictionary<Assembly, LocalizedAssemblyAttribute> _loadedAssemblies;

    /// <summary>
    /// Gets the current <see cref="CultureInfo"/> of the machine on which we are running. This value is set during initialization of the <see cref="LocalizationHelper"/>.
    /// </summary>
    public CultureInfo CurrentCultureInfo
    {
      get
      {
        return _currentCultureInfo;
      }
    }

    /// <summary>
    /// Gets or sets the active <see cref="LocalizationInfo"/>. Setting the property causes the <see cref="LocalizationHelper"/> to take the new active localization into account and call <see cref="LocalizedObjectHelper.Refresh"/> that refreshes all localizable items.
    /// </summary>
    public LocalizationInfo ActiveLocalization
    {
      get
      {
        return _activeLocalization;
      }

      set
      {
        if (_activeLocalization == value)
          return;

        _activeLocalization = value;
        OnActiveLocalizationChanged();
      }
    }

    /// <summary>
    /// Gets the default <see cref="LocalizationInfo"/>. Normally this is defined to be English.
    /// </summary>
    public LocalizationInfo DefaultLocalizationInfo
    {
      get
      {
        return _defaultLocalization;
      }
    }

    /// <summary>
    /// Gets a list of all available <see cref="LocalizationInfo"/> instances that were either defined within an assembly's attribute called <see cref="LocalizedAssemblyAttribute"/> or called via <see cref="LoadXml"/> explicitly.
    /// </summary>
    public IEnumerable<LocalizationInfo> AvailableLocalizations
    {
      get
      {
        return _availableLocalizations;
      }
    }

    /// <summary>
    /// Loads the localizations contained in the specified XML file.
    /// </summary>
    /// <param name="localizationFileNamePath">Name and path of the localization file to be loaded.</param>
    /// <returns>Returns a list of parts of <see cref="LocalizationInfo"/>.</returns>
    public IEnumerable<LocalizationInfoPart> LoadXml (string localizationFileNamePath)
    {
      return LoadXmlFromFileSystem (localizationFileNamePath).ToArray();
    }

    /// <summary>
    /// Loads localization informations for a specified assembly. Localization data can either be defined in an XML file with the same name format as <see cref="LoadXml"/> accepts or it can be linked to the assembly using <see cref="LocalizedAssemblyAttribute"/>.
    /// </summary>
    /// <param name="assembly">An instance of an <see cref="Assembly"/> class that is supposed to be loaded.</param>
    /// <returns>Returns true if an assembly contains localization information.</returns>
    public bool LoadAssembly (Assembly assembly)
    {
      // Assemblies without the attribute are also recorded (with null), so each assembly is
      // inspected only once.
      if (_loadedAssemblies.ContainsKey (assembly))
        return true;

      var localizedAssemblyAttribute = assembly.GetCustomAttributes (typeof (LocalizedAssemblyAttribute), false).OfType<LocalizedAssemblyAttribute>().SingleOrDefault();
      if (localizedAssemblyAttribute == null)
      {
        _loadedAssemblies.Add (assembly, null);
        return false;
      }

      _loadedAssemblies.Add (assembly, localizedAssemblyAttribute);
      // Embedded resources are parsed first, and the first value stored for a key wins, so an
      // external file cannot override an embedded string of the same key.
      LoadXmlsFromAssembly (assembly, localizedAssemblyAttribute);

      // check external localization files
      string searchPattern = string.Format ("{0}_*.xml", localizedAssemblyAttribute.Module);
      // External files are looked up next to the assembly, named "[module]_*.xml"; failures in
      // them are only logged.
      string[] localizationFileNames = System.IO.Directory.GetFiles (System.IO.Path.GetDirectoryName (assembly.Location), searchPattern);
      foreach (string pathFileName in localizationFileNames)
        LoadXmlFromFileSystem (pathFileName);

      return true;
    }

    /// <summary>
    /// Returns null both for assemblies never loaded and for assemblies without
    /// LocalizedAssemblyAttribute.
    /// </summary>
    public string GetModuleNameForType (Type type)
    {
      var assembly = type.Assembly;

      LocalizedAssemblyAttribute localizationAttribute;
      if (_loadedAssemblies.TryGetValue (assembly, out localizationAttribute))
      {
        if (localizationAttribute != null)
          return localizationAttribute.Module;
        return null;
      }

      return null;
    }

    protected override void OnCreated()
    {
      // Captured once at creation; later culture changes on the thread are not seen.
      _currentCultureInfo = System.Threading.Thread.CurrentThread.CurrentUICulture;
      _availableLocalizations = new List<LocalizationInfo>();
      _loadedAssemblies = new Dictionary<Assembly, LocalizedAssemblyAttribute>();

      // The collections are created before this early return so later calls do not hit null
      // fields, but no localization is loaded and both active and default stay null.
      if (!Initialize)
        return;

      Assembly[] allAssemblies = AppDomain.CurrentDomain.GetAssemblies();
      foreach (Assembly assembly in allAssemblies)
        LoadAssembly (assembly);

      // Throws unless exactly one loaded localization has language "en"; every resolve method
      // relies on this default being non-null.
      _defaultLocalization = _availableLocalizations.Single (l => l.TwoLetterIsoLanguageName == "en");

      var registryKey = Singleton<AppHelper>.Instance.GetAppRegistryKey (false);
      if (registryKey != null)
      {
        var localizationValue = registryKey.GetValue ("Localization");
        if (localizationValue != null)
          _activeLocalization = _availableLocalizations.SingleOrDefault (l => l.TwoLetterIsoLanguageName == localizationValue.ToString().ToLowerInvariant()) ?? _defaultLocalization;
        registryKey.Close();
      }

      // The culture is the fallback only when the registry holds no choice.
      if (_activeLocalization == null)
        OnCurrentCultureInfoChanged();
    }

    private void OnCurrentCultureInfoChanged()
    {
      // Picks the localization matching the UI culture, e.g. "de" for de-CH, else English.
      _activeLocalization = _availableLocalizations.SingleOrDefault (l => l.TwoLetterIsoLanguageName == _currentCultureInfo.TwoLetterISOLanguageName.ToLowerInvariant()) ?? _defaultLocalization;
    }

    private void OnActiveLocalizationChanged()
    {
      // Persists the choice, so OnCreated restores it next start. Setting ActiveLocalization to
      // null would fail here.
      var appKey = Singleton<AppHelper>.Instance.GetAppRegistryKey (true);
      if (appKey != null)
      {
        appKey.SetValue ("Localization", _activeLocalization.TwoLetterIsoLanguageName);
        appKey.Flush();
        appKey.Close();
      }

      LocalizedObjectHelper.Refresh();
    }

    /// <summary>
    /// Any load or parse error is logged and yields an empty result instead of throwing. Parts
    /// parsed before an error stay merged into the localizations.
    /// </summary>
    private IEnumerable<LocalizationInfoPart> LoadXmlFromFileSystem (string localizationFileNamePath)
    {
      try
      {
        var xmlDocument = new XmlDocument();
        // A null resolver keeps the document from fetching external DTDs or entities.
        xmlDocument.XmlResolver = null;
        xmlDocument.Load (localizationFileNamePath);

        return ParseXml (xmlDocument);
      }
      catch (Exception ex)
      {
        Singleton<Logger>.Instance.Warn (string.Format ("Error when loading custom language file {0}.", localizationFileNamePath), ex);
        return Enumerable.Empty<LocalizationInfoPart>();
      }
    }

    private void LoadXmlsFromAssembly (Assembly assembly, LocalizedAssemblyAttribute localizedAssemblyAttribute)
    {
      string[] resourceNames = assembly.GetManifestResourceNames();
      foreach (string file in localizedAssemblyAttribute.Files)
      {
        var localizationResources = resourceNames.Where (n => n.ToLowerInvariant().Contains (string.Format ("{0}_", file.ToLowerInvariant())) && n.ToLowerInvariant().EndsWith (".xml")).ToArray();
        if (!localizationResources.Any())
        {
          var message = string.Format ("Resource named {0} not found in assembly {1}.", file, assembly.GetName().Name);
          Singleton<Logger>.Instance.Error (message, null);

          throw new InvalidOperationException (message);
        }

        foreach (string localizationResource in localizationResources)
        {
          Singleton<Logger>.Instance.Info (string.Format ("Parsing language resource named {0}.", localizationResource));

          var xmlDocument = new XmlDocument();
          xmlDocument.XmlResolver = null;
          xmlDocument.Load (assembly.GetManifestResourceStream (localizationResource));

          // The returned parts are not needed here; ParseXml already merges the strings into the
          // available localizations as a side effect.
          ParseXml (xmlDocument);
        }
      }
    }

    private IEnumerable<LocalizationInfoPart> ParseXml (XmlDocument xmlDocument)
    {
      if (xmlDocument.DocumentElement == null)
        throw new XmlException ("No header found in language file.");
      if (xmlDocument.DocumentElement.Name != "Localizations")
        throw new XmlException ("Start element is not named \"Localizations\".");

      var localizationInfos = new List<LocalizationInfoPart>();

      // Non-element children such as comments are skipped.
      foreach (XmlElement localizationModuleBlockNode in xmlDocument.DocumentElement.ChildNodes.OfType<XmlElement>())
        localizationInfos.Add (ParseLocalizationModule (localizationModuleBlockNode));

      return localizationInfos;
    }

    private LocalizationInfoPart ParseLocalizationModule (XmlElement localizationModuleBlockNode)
    {
      string languageName = string.Empty;
      string twoLetterIsoLanguageName = string.Empty;
      string author = string.Empty;
      string version = string.Empty;
      string module = string.Empty;

      foreach (XmlAttribute attribute in localizationModuleBlockNode.Attributes)
      {
        // Attribute names are matched case-insensitively; unknown attributes are ignored.
        switch (attribute.Name.ToLowerInvariant())
        {
          case "name":
            languageName = attribute.Value;
            break;
          case "twoletterisolanguagename":
            twoLetterIsoLanguageName = attribute.Value;
            break;
          case "author":
            author = attribute.Value;
            break;
          case "version":
            version = attribute.Value;
            break;
          case "module":
            module = attribute.Value;
            break;
        }
      }

      // now check if all fields are set
      if (string.IsNullOrEmpty (languageName))
        throw new XmlException ("Missing \"Name\" attribute in \"Localization\" element.");
      if (string.IsNullOrEmpty (twoLetterIsoLanguageName))
        throw new XmlException ("Missing \"TwoLetterIsoLanguageName\" attribute in \"Localization\" element.");
      if (string.IsNullOrEmpty (author))
        throw new XmlException ("Missing \"Author\" attribute in \"Localization\" element.");
      if (string.IsNullOrEmpty (version))
        throw new XmlException ("Missing \"Version\" attribute in \"Localization\" element.");
      if (string.IsNullOrEmpty (module))
        throw new XmlException ("Missing \"Module\" attribute in \"Localization\" element.");

      // keys are now format "[moduleName]_$_[id]"
      var moduleStrings = new Dictionary<string, string>();
      // Non-element children are skipped as in ParseXml; unknown element names are skipped.
      foreach (XmlElement localizationStringNode in localizationModuleBlockNode.ChildNodes.OfType<XmlElement>())
      {
        if (localizationStringNode.Name.ToLowerInvariant() == "localizationstring")
        {
          // Module "Core" with Id "Title" gives the key "Core_$_Title". A missing Id still
          // produces the non-empty key "Core_$_", so the emptiness test never skips an entry.
          string localizationTextId = string.Format ("{0}_$_{1}", module, localizationStringNode.GetAttribute ("Id"));

          // Within one element, duplicate Ids keep the first text.
          if (!string.IsNullOrEmpty (localizationTextId) && !moduleStrings.ContainsKey (localizationTextId))
            moduleStrings.Add (localizationTextId, localizationStringNode.InnerText);
        }
      }

      // Localizations are merged by two-letter name; name and version of the first element seen
      // for a language are kept.
      var info = _availableLocalizations.SingleOrDefault (l => l.TwoLetterIsoLanguageName == twoLetterIsoLanguageName);
      if (info == null)
      {
        info = new LocalizationInfo (languageName, twoLetterIsoLanguageName, version);
        _availableLocalizations.Add (info);
        Singleton<Logger>.Instance.Info (string.Format ("Localization info for language {0} instantiated.", twoLetterIsoLanguageName));
      }

      info.AddLanguageStrings (module, moduleStrings, author);

      return new LocalizationInfoPart (info, module, moduleStrings, author);
    }

    /// <summary>
    /// Resolves a localization token prefixed by a string defining the current module as of the resource's XML definitions and returns its localization.
    /// If a token can't be resolved, the result of this method will be the same string as parameter <paramref name="localizationId"/> or an error message if parameter <paramref name="returnErrorMessage"/> is true.
    /// </summary>
    /// <param name="localizationId">The localization token.</param>
    /// <param name="returnErrorMessage">True if an error message should be returned if the localization string wasn't found.</param>
    /// <returns>Returns the actual localization based on the value given by the <see cref="ActiveLocalization"/> property.</returns>
    public string ResolveLocalization (string localizationId, bool returnErrorMessage)
    {
      // Searches every module: "Title" matches "Core_$_Title" and "Other_$_Title", and the first
      // key found in dictionary order wins.
      string searchId = string.Format ("_$_{0}", localizationId);
      string lookupKey = _activeLocalization.LocalizationStrings.Keys.FirstOrDefault (k => k.EndsWith (searchId));
      if (lookupKey != null)
        return _activeLocalization.LocalizationStrings[lookupKey];

      lookupKey = _defaultLocalization.LocalizationStrings.Keys.FirstOrDefault (k => k.EndsWith (searchId));
      if (lookupKey != null)
        return _defaultLocalization.LocalizationStrings[lookupKey];

      string errorMessage = string.Format ("Cannot resolve localization string for ID \"{0}\".", localizationId);
      if (returnErrorMessage)
        return errorMessage;
      else
      {
        Singleton<Logger>.Instance.Info (errorMessage);
        return localizationId;
      }
    }

    /// <summary>
    /// Resolves a localization string as described in <see cref="ResolveLocalization(string,bool)"/>.
    /// </summary>
    /// <param name="localizationId"></param>
    /// <returns></returns>
    public string ResolveLocalization (string localizationId)
    {
      return ResolveLocalization (localizationId, true);
    }

    /// <summary>
    /// Resolves a localization string as described in <see cref="ResolveLocalization(string,bool)"/> and formats it using <see cref="string.Format(string,object[])"/>.
    /// </summary>
    /// <param name="localizationId"></param>
    /// <param name="stringFormatParameters"></param>
    /// <returns></returns>
    public string ResolveLocalization (string localizationId, params object[] stringFormatParameters)
    {
      var format = ResolveLocalization (localizationId, true);
      return string.Format (format, stringFormatParameters);
    }

    /// <summary>
    /// Resolves a localization token prefixed by a string defining the specified module as of the resource's XML definitions and returns its localization.
    /// If a token can't be resolved, the result of this method will be the parameter <paramref name="localizationId"/> prefixed by the module.
    /// </summary>
    /// <param name="module">The name of the module.</param>
    /// <param name="localizationId">The localization token.</param>
    /// <returns>Returns the actual localization based on the value given by <see cref="ActiveLocalization"/> property.</returns>
    public string ResolveLocalization (string module, string localizationId)
    {
      return ResolveLocalization (module, localizationId, false);
    }

    /// <summary>
    /// Resolves a localization string as described in <see cref="ResolveLocalization(string,string)"/> and formats it using <see cref="string.Format(string,object[])"/>.
    /// </summary>
    /// <param name="module"></param>
    /// <param name="localizationId"></param>
    /// <param name="stringFormatParameters"></param>
    /// <returns></returns>
    public string ResolveLocalization (string module, string localizationId, params object[] stringFormatParameters)
    {
      var format = ResolveLocalization (module, localizationId, false);
      return string.Format (format, stringFormatParameters);
    }

    /// <summary>
    /// Resolves a localization string as described in <see cref="ResolveLocalization(string,string)"/>.
    /// </summary>
    /// <remarks>
    /// This method includes a parameter called "<paramref name="returnErrorMessage"/>" which defines returning an error message in case a localizated text was not found or to just return its localizationId.
    /// </remarks>
    /// <param name="module"></param>
    /// <param name="localizationId"></param>
    /// <param name="returnErrorMessage"></param>
    /// <returns></returns>
    public string ResolveLocalization (string module, string localizationId, bool returnErrorMessage)
    {
      // Without a module this falls back to the cross-module lookup, which always returns the
      // error message on a miss, whatever returnErrorMessage is.
      if (string.IsNullOrEmpty (module))
        return ResolveLocalization (localizationId);

      string localizationTextId = string.Format ("{0}_$_{1}", module, localizationId);

      if (_activeLocalization.LocalizationStrings.ContainsKey (localizationTextId))
        return _activeLocalization.LocalizationStrings[localizationTextId];

      if (_defaultLocalization.LocalizationStrings.ContainsKey (localizationTextId))
        return _defaultLocalization.LocalizationStrings[localizationTextId];

      string errorMessage = string.Format ("Cannot resolve localization string for ID \"{0}\" in module \"{1}\".", localizationId, module);
      if (returnErrorMessage)
        return errorMessage;
      else
      {
        Singleton<Logger>.Instance.Info (errorMessage);
        // The miss result is the full key, e.g. "Core_$_Title", not the bare id.
        return localizationTextId;
      }
    }

    /// <summary>
    /// Resolves a localization string in the active or default localization and falls back to a custom string if it can't be found.
    /// </summary>
    /// <param name="localizationId">The requested localization Id.</param>
    /// <param name="fallbackValue">Returns the fallbackValue if no appropriate string can be found in the localization</param>
    /// <returns>Returns the localized string or the fallbackValue</returns>
    public string ResolveLocalizationWithFallback (string localizationId, string fallbackValue)
    {
      // A miss is detected by the result being the id itself, so a translation whose text equals
      // its id also returns the fallback.
      var result = ResolveLocalization (localizationId, false);
      if (localizationId == result)
        return fallbackValue;

      return result;
    }

    public void LocalizeObject (object obj)
    {
      LocalizedObjectHelper.Localize (obj);
    }

    public void LocalizeObject (object obj, string localizationIdPrefix)
    {
      LocalizedObjectHelper.Localize (obj, localizationIdPrefix);
    }

    public void LocalizeObject (object obj, string module, string localizationIdPrefix)
    {
      LocalizedObjectHelper.Localize (obj, module, localizationIdPrefix);
    }
  }
}
