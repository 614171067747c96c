/*
 * Holds one process's details as read-only values set through the internal constructor, so only
 * code in this assembly can create an instance. App status stays a raw number and is not mapped to
 * names.
 */
namespace GalriTia.Common.Setup {
    public class RestartManagerProcessInfo {
        internal RestartManagerProcessInfo(uint processId, string appName, string serviceShortName, uint appStatus, uint sessionId, bool isRestartable) {
            ProcessId = processId;
            AppName = appName;
            ServiceShortName = serviceShortName;
            AppStatus = appStatus;
            SessionId = sessionId;
            IsRestartable = isRestartable;
        }

        public uint ProcessId { get; private set; }
        public string AppName { get; private set; }
        public string ServiceShortName { get; private set; }
        public uint AppStatus { get; private set; }
        public uint SessionId { get; private set; }
        public bool IsRestartable { get; private set; }
    }
}
