namespace GalriTia.Common.UI.Shell
{
    public interface ISingleInstanceApp
    {
        /// <summary>
        /// Receives the command-line arguments passed to another launch of this application.
        /// </summary>
        bool SignalExternalCommandLineArgs(string[] args);
    }
}
