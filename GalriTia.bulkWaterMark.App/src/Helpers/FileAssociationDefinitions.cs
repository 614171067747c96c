/*
 * Builds the shell file association definitions for the application. There is always one for the
 * profile extension "bwm". There is one for each file extension reported by the input-reader
 * plug-ins, added only when the shell extension is not reported as enabled.
 * CurrentFileAssociationMode reads the registry to tell whether the profile association is
 * registered per user, for all users, or not at all.
 */
using System.Collections.Generic;
using System.Reflection;
using GalriTia.Common.Base;
using GalriTia.Common.Localization;
using GalriTia.Common.PlugIn;
using GalriTia.Common.Shell;
using GalriTia.GrfX.Framework.IO;
using GalriTia.GrfX.Framework.PlugIns.Interfaces;

namespace GalriTia.bulkWaterMark.App.Helpers
{
  public static class FileAssociationDefinitions
  {
    static FileAssociationDefinitions()
    {
      // Runs once, before the first use of the class. The description is localized at that point
      // and does not change afterwards.
      _profileFileAssociationDefinition = new FileAssociationDefinition
      {
        Name = "bulkWaterMarkProfile.bwm",
        Extension = "bwm",
        Description = Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkApp", "Profile"),
        Verb = "open",
        DefaultIcon = Assembly.GetExecutingAssembly().Location + ",1",
        Command = "\"" + Assembly.GetExecutingAssembly().Location + "\" -o \"%1\"",
      };
    }

    public static FileAssociationMode CurrentFileAssociationMode
    {
      get
      {
        // The per-user check comes first, so a profile association found in both places reports
        // ForMe.
        if (Singleton<FileAssociationHelper>.Instance.IsDefinitionInRegistry(true, Profile))
        {
          return FileAssociationMode.ForMe;
        }
        if (Singleton<FileAssociationHelper>.Instance.IsDefinitionInRegistry(false, Profile))
        {
          return FileAssociationMode.ForAll;
        }
        return FileAssociationMode.None;
      }
    }

    public static FileAssociationDefinition Profile
    {
      get { return _profileFileAssociationDefinition; }
    }

    public static IEnumerable<FileAssociationDefinition> Images
    {
      get
      {
        // Only the iterator object is cached. Because GetImageFileAssociationDefinitions uses
        // yield, each enumeration queries the plug-ins again.
        if (_imageFileAssociationDefinitions != null) return _imageFileAssociationDefinitions;
        _imageFileAssociationDefinitions = GetImageFileAssociationDefinitions();
        return _imageFileAssociationDefinitions;
      }
    }

    public static IEnumerable<FileAssociationDefinition> Definitions
    {
      get
      {
        var fileAssociations = new List<FileAssociationDefinition>
          {
            _profileFileAssociationDefinition
          };

        // Image extensions are added only when IsEnabled is false or null.
        if (ShellExtensionDefinitions.IsEnabled != true)
          fileAssociations.AddRange(Images);

        return fileAssociations;
      }
    }

    /// <summary>
    /// Yields one definition for each extension of each input-reader plug-in. All of them share one
    /// verb and one command, which passes the file path without a switch.
    /// </summary>
    private static IEnumerable<FileAssociationDefinition> GetImageFileAssociationDefinitions()
    {
      foreach (var inputReader in Singleton<PlugInHelper>.Instance.GetPlugInsOfType<IInputReaderPlugIn>())
      {
        foreach (var extension in inputReader.GetInstance<IInputOutput>().FileExtensions)
        {
          yield return new FileAssociationDefinition
          {
            Extension = extension,
            Description = inputReader.DisplayName,
            Verb = "protectWithbulkWaterMark",
            VerbDescription = Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkApp", "ExplorerIntegration.ProtectWithbulkWaterMark"),
            Command = "\"" + Assembly.GetExecutingAssembly().Location + "\" \"%1\""
          };
        }
      }
    }

    #region Fields

    /// <summary>
    /// Built by the static constructor and never replaced.
    /// </summary>
    private static readonly FileAssociationDefinition _profileFileAssociationDefinition;

    private static IEnumerable<FileAssociationDefinition> _imageFileAssociationDefinitions;

    #endregion
  }
}
