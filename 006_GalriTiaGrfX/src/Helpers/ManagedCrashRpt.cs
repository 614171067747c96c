using System;
using System.Collections.Generic;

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
        /// The list is appended without copying the bytes, and duplicates are kept. _addedFiles is
        /// never assigned in this class, so it has to be created before AddFile is called.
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
        internal void RaiseCrashRptHandledCrashOccured()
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
