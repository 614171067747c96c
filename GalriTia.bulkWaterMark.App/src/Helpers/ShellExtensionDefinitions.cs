/*
 * Holds the shell extension's class ids and the path of the shell DLL. Its state is read from
 * whether the COM server for the thumbnail class is installed.
 */
using System;
using System.IO;
using System.Reflection;
using GalriTia.Common.Shell;

namespace GalriTia.bulkWaterMark.App.Helpers
{
  public static class ShellExtensionDefinitions
  {
    #region Properties

    public static bool? IsEnabled
    {
      // Nullable result, taken straight from RegisterShellExtensionsHelper.
      get { return RegisterShellExtensionsHelper.IsServerInstalled(ProfileThumbnailClassId); }
    }

    #endregion

    #region Fields

    /// <summary>
    /// The shell DLL is expected in the same folder as this assembly.
    /// </summary>
    public static string ShellAssemblyFilePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "GalriTia.bulkWaterMark.Shell.dll");

    public static Guid ContextMenuClassId = new Guid("50480746-b657-33d8-81c6-70e457bf1dea");
    public static Guid ProfileThumbnailClassId = new Guid("bf4f2f62-2600-3515-92aa-0d1e8b2be31c");

    #endregion
  }
}
