/*
 * Loads a watermark profile from a file path. When loading fails with ProfileLoadException, it
 * shows a localized warning on the UI thread and returns null. Any other exception passes to the
 * caller.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Threading;
using GalriTia.bulkWaterMark.Core.Composition;
using GalriTia.Common.Base;
using GalriTia.Common.Localization;
using GalriTia.Common.Threading;
using GalriTia.GrfX.Framework.Composition;

namespace GalriTia.bulkWaterMark.App.Helpers
{
  public static class UiExceptionHelper
  {
    public static WatermarkProfile LoadProfileFromFile(this string filename)
    {
      Action showWarning = null;

      try
      {
        return Profile<WatermarkProfile>.FromFile(filename);
      }
      catch (ProfileLoadException)
      {
        if (showWarning == null)
        {
          showWarning = () =>
            {
              string message = Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkApp", "Profile.LoadingError", filename);

              // A ".wpf" extension, in any letter case, adds a second localized line to the
              // message.
              if (Path.GetExtension(filename).ToLowerInvariant() == ".wpf")
                message += Environment.NewLine + Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkApp", "Profile.LoadingError.V2Unsupported");

              MessageBox.Show(Singleton<AppHelper>.Instance.ActiveWindow, message,
                              Singleton<AppHelper>.Instance.Title,
                              MessageBoxButton.OK,
                              MessageBoxImage.Warning);
            };
        }
        // Queued at Normal priority on the UI thread; the method returns null without waiting for
        // the message box.
        ThreadingHelper.InvokeInUi(showWarning, DispatcherPriority.Normal, false);
      }
      return null;
    }
  }
}
