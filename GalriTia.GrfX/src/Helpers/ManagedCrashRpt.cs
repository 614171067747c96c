using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using GalriTia.Common.Base;

namespace GalriTia.GrfX.Helpers
{
    /// <summary>
    /// A mutable struct, so copies taken from AddedFiles do not change the stored entries.
    /// </summary>
    internal struct CrashRptFile
    {
        public CrashRptFile(Byte[] bytes, String fileName, String description)
        {
            Bytes = bytes;
            FileName = fileName;
            Description = description;
        }

        public Byte[] Bytes;
        public String FileName;
        public String Description;
    }

    /// <summary>
    /// Collects files to be attached to crash reports.
    /// </summary>
    public class ManagedCrashRpt : GalriTia.Common.Base.Singleton<ManagedCrashRpt>
    {
#pragma warning disable 0414, 0169
        /// <summary>
        /// Application ID
        /// </summary>
        private String _appId;

        /// <summary>
        /// Application name.
        /// </summary>
        private String _appName;

        /// <summary>
        /// Application version.
        /// </summary>
        private String _appVersion;
#pragma warning restore

        /// <summary>
        /// List with added files.
        /// </summary>
        private List<CrashRptFile> _addedFiles;

        /// <summary>
        /// Crash reports are written below LocalApplicationData\appName\CrashReports; nothing is
        /// uploaded.
        /// </summary>
        public void Initialize(String appId, String appName, String appVersion)
        {
            _appId = appId;
            _appName = appName;
            _appVersion = appVersion;
            _addedFiles = new List<CrashRptFile>();
            Singleton<Logger>.Instance.Info("CrashRpt initialized.");
        }

        /// <summary>
        /// Handlers of CrashRptHandledCrashOccurred add their files first. The report folder holds
        /// Report.txt (the exception) and each added file, numbered; the list is then emptied.
        /// </summary>
        public void ReportException(Exception exception)
        {
            RaiseCrashRptHandledCrashOccurred();
            Singleton<Logger>.Instance.Error("Reporting exception to CrashRpt.", exception);

            String reportFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                               _appName, "CrashReports", DateTime.Now.ToString("yyyyMMdd-HHmmss-fff"));
            Directory.CreateDirectory(reportFolder);

            StringBuilder report = new StringBuilder();
            report.AppendLine(String.Format("{0} ({1}) {2}", _appName, _appId, _appVersion));
            report.AppendLine(DateTime.Now.ToString("u"));
            report.AppendLine(exception.ToString());
            for (Int32 i = 0; i < _addedFiles.Count; i++)
            {
                String fileName = String.Format("{0}-{1}", i + 1, _addedFiles[i].FileName);
                File.WriteAllBytes(Path.Combine(reportFolder, fileName), _addedFiles[i].Bytes);
                report.AppendLine(String.Format("{0}: {1}", fileName, _addedFiles[i].Description));
            }
            File.WriteAllText(Path.Combine(reportFolder, "Report.txt"), report.ToString());
            _addedFiles.Clear();
        }

        /// <summary>
        /// The list is appended without copying the bytes, and duplicates are kept. _addedFiles is
        /// created by Initialize, so it has to run before AddFile is called.
        /// </summary>
        public void AddFile(Byte[] bytes, String fileName, String description)
        {
            CrashRptFile crashReportFile;
            crashReportFile.Bytes = bytes;
            crashReportFile.FileName = fileName;
            crashReportFile.Description = description;

            _addedFiles.Add(crashReportFile);
        }

        public event EventHandler CrashRptHandledCrashOccurred;

        /// <summary>
        /// The event is raised with a null sender, so handlers cannot rely on the sender. The field
        /// is read twice, so a handler removed in between can cause a NullReferenceException.
        /// </summary>
        internal void RaiseCrashRptHandledCrashOccurred()
        {
            if (CrashRptHandledCrashOccurred != null)
                CrashRptHandledCrashOccurred(null, EventArgs.Empty);
        }

        internal List<CrashRptFile> AddedFiles
        {
            get { return _addedFiles; }
        }    
    }
}
