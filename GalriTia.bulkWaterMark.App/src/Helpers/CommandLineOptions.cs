/*
 * Holds the switches and bare paths parsed from the command line, described by attributes that the
 * parser reads. Only the open, output-folder and help options appear in the generated help.
 * GetUsage builds that help text with a usage line, and ShowUI decides from the parsed values
 * whether the program opens its window or only works without it.
 */
namespace GalriTia.bulkWaterMark.App.Helpers
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;

    using Common.Base;
    using Common.CommandLine.Attributes;
    using Common.CommandLine.Text;
    using Common.Extensions;
    using Common.Localization;

    public class CommandLineOptions
    {
        [Option('o', "open", Required = false, HelpTextLocalizationId = "CommandLine.OpenProfile")]
        public string OpenProfile { get; set; }

        /// <summary>
        /// Receives the bare arguments that belong to no option, which are taken as image paths for
        /// the batch list.
        /// </summary>
        [ValueList(typeof(List<string>))]
        public List<string> AddPathsToBatchList { get; set; }

        [Option("install", DefaultValue = false, Required = false, ShowInHelpText = false)]
        public bool Install { get; set; }

        [Option("shutdownShellExtension", DefaultValue = false, Required = false, ShowInHelpText = false)]
        public bool ShutdownShellExtension { get; set; }

        [Option("upgrade", DefaultValue = false, Required = false, ShowInHelpText = false)]
        public bool Upgrade { get; set; }

        [Option("uninstall", DefaultValue = false, Required = false, ShowInHelpText = false)]
        public bool UnInstall { get; set; }

        [Option("registerShellExtension", DefaultValue = false, Required = false, ShowInHelpText = false)]
        public bool RegisterShellExtension { get; set; }

        [Option("unRegisterShellExtension", DefaultValue = false, Required = false, ShowInHelpText = false)]
        public bool UnRegisterShellExtension { get; set; }

        [Option("registerFileAssociations", DefaultValue = false, Required = false, ShowInHelpText = false)]
        public bool RegisterFileAssociations { get; set; }

        [Option("unRegisterFileAssociations", DefaultValue = false, Required = false, ShowInHelpText = false)]
        public bool UnRegisterFileAssociations { get; set; }

        /// <summary>
        /// Only matters together with registerFileAssociations, where it chooses the current user
        /// instead of all users.
        /// </summary>
        [Option("useHkcu", DefaultValue = false, Required = false, ShowInHelpText = false)]
        public bool UseHkcu { get; set; }

        [Option("calledFromShellExtension", DefaultValue = false, Required = false, ShowInHelpText = false)]
        public bool CalledFromShellExtension { get; set; }

        [Option('w', "watermarkOutputFolder", Required = false, HelpTextLocalizationId = "CommandLine.WatermarkOutputFolder")]
        public string WatermarkOutputFolder { get; set; }

        [Option("addSamplesToRecentFiles", DefaultValue = false, Required = false, ShowInHelpText = false)]
        public bool AddSamplesToRecentFiles { get; set; }

        [HelpOption('h', "help")]
        public string GetUsage()
        {
            // Collects the help lines from the option attributes. The line added below puts the
            // usage pattern, with the running program's file name such as x.exe, ahead of the
            // options.
            HelpText helpText = HelpText.AutoBuild(this);
            string usageLine = string.Format(
                "{0}: {1} -o <profile-file-path> -w <output-folder-path> <input-path>...",
                Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkApp", "CommandLine.Usage"),
                new FileInfo(Process.GetCurrentProcess().MainModule.FileName).Name);
            helpText.AddPreOptionsLine(usageLine);
            // The cast turns the HelpText into its finished text.
            return (string)helpText;
        }

        public bool ShowUI
        {
            get
            {
                // Any maintenance switch means no window, whatever else is given.
                if (Install || UnInstall || Upgrade || RegisterShellExtension || UnRegisterShellExtension || ShutdownShellExtension || RegisterFileAssociations || UnRegisterFileAssociations || AddSamplesToRecentFiles)
                {
                    return false;
                }

                // A profile plus at least one path, not from the shell extension, also means no
                // window. For example, -o a.bwm C:\photos gives false, while the same with
                // --calledFromShellExtension gives true.
                if (!CalledFromShellExtension && !string.IsNullOrEmpty(OpenProfile) && !AddPathsToBatchList.IsNullOrEmpty())
                {
                    return false;
                }

                return true;
            }
        }
    }
}
