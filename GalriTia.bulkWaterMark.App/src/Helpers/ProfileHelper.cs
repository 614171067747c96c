/*
 * Saves a profile, either to its own file or to a given path. It returns whether the save worked.
 * When access is denied, it shows a localized warning on the UI thread and returns false, and the
 * caller carries on. Any other exception from Save passes to the caller.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using GalriTia.Common.Base;
using GalriTia.Common.Localization;
using GalriTia.Common.Threading;
using GalriTia.GrfX.Framework.Composition;

namespace GalriTia.bulkWaterMark.App.Helpers
{
  internal static class ProfileHelper
  {
    public static bool SaveProfile(this Profile profile, Window window, string path = null)
    {
      Action showWarning = null;

      try
      {
        // A null or empty path saves to the profile's current file; any other path saves there.
        if (string.IsNullOrEmpty(path))
        {
          profile.Save(true);
        }
        else
        {
          profile.Save(path, true);
        }

        return true;
      }
      catch (System.UnauthorizedAccessException)
      {
        if (showWarning == null)
        {
          // The warning names the given path, or the profile's FileName when no path was given.
          showWarning = () => MessageBox.Show(window, Singleton<LocalizationHelper>.
              Instance.ResolveLocalization("bulkWaterMarkApp",
              "ProfileEditor.UnauthorizedAccessOnSave", (string.
              IsNullOrEmpty(path)) ? profile.FileName : path),
              Singleton<AppHelper>.Instance.Title, MessageBoxButton.
              OK, MessageBoxImage.Warning);
        }

        // The message box is queued at Background priority on the UI thread, so this method can
        // return false before the message is shown.
        ThreadingHelper.InvokeInUi(showWarning, DispatcherPriority.Background, false);
      }

      return false;
    }
  }
}
