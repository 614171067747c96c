/*
 * Installs or removes the shell extension and the file associations so that the registry matches
 * what was asked. The file associations are unregistered and registered again around any change,
 * because the set of definitions depends on whether the shell extension is installed. Each path
 * ends by telling the shell that the associations changed.
 */
using GalriTia.Common.Base;
using GalriTia.Common.Shell;

namespace GalriTia.bulkWaterMark.App.Helpers
{
  public static class ShellRegistrationHelper
  {
    public static void SetupShellExtensions(bool register)
    {
      Setup(register, null);
    }
    public static void SetupFileAssociationMode(FileAssociationMode fileAssociationMode)
    {
      Setup(null, fileAssociationMode);
    }

    /// <summary>
    /// Registers the associations again in the mode already active, using the current definitions,
    /// and keeps that mode.
    /// </summary>
    public static void Upgrade()
    {
      FileAssociationMode active = FileAssociationDefinitions.CurrentFileAssociationMode;

      Singleton<FileAssociationHelper>.Instance.Initialize(FileAssociationDefinitions.Definitions);

      UnRegisterFileAssociations(active);
      RegisterFileAssociations(active);

      ShellNotification.RefreshAssociations();
    }

    public static void Setup(bool? registerShellExtensions, FileAssociationMode? fileAssociationMode)
    {
      bool? shellExtensionsInstalled = ShellExtensionDefinitions.IsEnabled;
      FileAssociationMode activeFileAssociationMode = FileAssociationDefinitions.CurrentFileAssociationMode;

      // True only when a value was asked for and it differs from the installed state.
      bool shellRegistrationChanged = registerShellExtensions.HasValue && registerShellExtensions != shellExtensionsInstalled;

      // A part not requested (null) counts as unchanged.
      if (!shellRegistrationChanged && (fileAssociationMode ?? activeFileAssociationMode) == activeFileAssociationMode)
        return;

      // The old associations are removed with the definitions as they stand before any install or
      // uninstall.
      if (fileAssociationMode != null || shellRegistrationChanged)
      {
        Singleton<FileAssociationHelper>.Instance.Initialize(FileAssociationDefinitions.Definitions);
        UnRegisterFileAssociations(activeFileAssociationMode);
      }

      // The assembly is installed or removed only when its current state is known (not null).
      if (shellRegistrationChanged && shellExtensionsInstalled != null)
      {
        if (registerShellExtensions == false)
        {
          RegisterShellExtensionsHelper.UnInstallAssembly(ShellExtensionDefinitions.ShellAssemblyFilePath);
        }
        else if (registerShellExtensions == true)
        {
          RegisterShellExtensionsHelper.InstallAssembly(ShellExtensionDefinitions.ShellAssemblyFilePath);
        }
      }

      // Example: asking to install with no mode while ForMe is active unregisters ForMe, installs
      // the DLL, then registers ForMe again. The new definitions then leave out the image
      // extensions. Asking for None only unregisters.
      if ((fileAssociationMode != null && fileAssociationMode != FileAssociationMode.None && fileAssociationMode != activeFileAssociationMode) || shellRegistrationChanged)
      {
        // The active elevated-launcher argument queue scope is disposed unless ForAll was
        // requested.
        if (ElevatedLauncherArgumentQueueScope.ActiveScope != null && fileAssociationMode != FileAssociationMode.ForAll)
          ElevatedLauncherArgumentQueueScope.ActiveScope.Dispose();

        // Built again after the install step, because Definitions reads IsEnabled.
        Singleton<FileAssociationHelper>.Instance.Initialize(FileAssociationDefinitions.Definitions);
        RegisterFileAssociations(fileAssociationMode ?? activeFileAssociationMode);
      }

      ShellNotification.RefreshAssociations();
    }

    /// <summary>
    /// None, or any other value, does nothing here; the same holds in RegisterFileAssociations.
    /// </summary>
    public static void UnRegisterFileAssociations(FileAssociationMode fileAssociationMode)
    {
      if (fileAssociationMode == FileAssociationMode.ForMe)
        Singleton<FileAssociationHelper>.Instance.UnRegisterFileAssociation(true);
      else if (fileAssociationMode == FileAssociationMode.ForAll)
        Singleton<FileAssociationHelper>.Instance.UnRegisterFileAssociation(false);
    }

    public static void RegisterFileAssociations(FileAssociationMode fileAssociationMode)
    {
      if (fileAssociationMode == FileAssociationMode.ForMe)
        Singleton<FileAssociationHelper>.Instance.RegisterFileAssociation(true);
      else if (fileAssociationMode == FileAssociationMode.ForAll)
        Singleton<FileAssociationHelper>.Instance.RegisterFileAssociation(false);
    }
  }
}
