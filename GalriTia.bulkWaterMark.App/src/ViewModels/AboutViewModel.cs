using System;
using GalriTia.Common.Base;
using GalriTia.GrfX.Helpers;

namespace GalriTia.bulkWaterMark.App.ViewModels
{
    /// <summary>
    /// The About section of the settings: program, version, licence state and the log file.
    /// </summary>
    public class AboutViewModel
    {
        public string Title
        {
            get { return Singleton<AppHelper>.Instance.Title; }
        }

        public string Version
        {
            get { return Singleton<AppHelper>.Instance.Version; }
        }

        public string LicenseMessage
        {
            get { return Singleton<LicenseHelper>.Instance.LicenseInfo.Message; }
        }

        public Uri LogFileUri
        {
            get { return new Uri(Singleton<Logger>.Instance.Filename); }
        }
    }
}
