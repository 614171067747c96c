/*
 * Acts on the parsed command line in two ways. Maintenance switches from setup run their tasks and
 * then end the process. The interactive path loads plug-ins, then opens a profile in the wizard,
 * fills its batch list or watermarks images silently. On creation the single instance tries to
 * attach to its parent's console, and the result decides whether errors are written there and
 * whether ShutdownConsole releases it.
 */
namespace GalriTia.bulkWaterMark.App.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;

    using Common.Base;
    using Common.Localization;
    using Common.PlugIn;
    using Common.Setup;
    using Common.UI.Shell;

    using Core.Composition;
    using GrfX.Framework.Generators;
    using GrfX.Helpers;

    using ViewModels;
    using Windows;

    internal class CommandLineHelper : Singleton<CommandLineHelper>
    {
        /// <summary>
        /// Win32 call that attaches this process to another process's console; -1 asks for the
        /// parent process's console.
        /// </summary>
        [DllImport("Kernel32.dll", EntryPoint = "AttachConsole")]
        private static extern bool AttachConsole(int processId);

        [DllImport("Kernel32.dll", EntryPoint = "FreeConsole")]
        private static extern bool FreeConsole();

        /// <summary>
        /// True only when attaching to the parent's console succeeded, that is, when a console
        /// started the program. ShutdownConsole and the missing-profile message depend on it.
        /// </summary>
        public bool IsRunningFromCommandLine { get; private set; }

        protected override void OnCreated()
        {
            IsRunningFromCommandLine = AttachConsole(-1);
        }

        public void ShutdownConsole()
        {
            if (IsRunningFromCommandLine)
            {
                FreeConsole();
                // After the console is released, an Enter keystroke is sent to the foreground
                // window so that the waiting console shows its prompt again after this process's
                // output.
                System.Windows.Forms.SendKeys.SendWait("{ENTER}");
            }
        }

        /// <summary>
        /// Runs the setup and maintenance switches in a fixed order: install or upgrade, uninstall,
        /// shell registration, shell extension shutdown, then sample files. Null options do
        /// nothing. Otherwise the process ends with exit code 0 once the steps are done.
        /// </summary>
        public void RunMaintenanceCommandLineArguments(CommandLineOptions options)
        {
            if (options == null)
            {
                return;
            }

            if (options.Install || options.Upgrade)
            {
                Singleton<Logger>.Instance.Info("Starting internal install...");
                // When both install and upgrade are set, install wins and the upgrade steps are
                // skipped.
                if (options.Install)
                {
                    Singleton<Logger>.Instance.Info("Try tracking installation...");
                    Singleton<AnalyticsHelper>.Instance.TrackInstall();
                }
                else
                {
                    Singleton<Logger>.Instance.Info("Upgrading file associations...");
                    // An upgrade loads the plug-ins before ShellRegistrationHelper.Upgrade, while
                    // a plain install only calls TrackInstall.
                    LoadPlugInsFromStandardFolder();
                    ShellRegistrationHelper.Upgrade();
                    Singleton<Logger>.Instance.Info("Try tracking upgrade installation...");
                    Singleton<AnalyticsHelper>.Instance.TrackUpgrade();
                }
                Singleton<Logger>.Instance.Info("Successfully finished internal install.");
            }

            if (options.UnInstall)
            {
                // Read before ReleaseKey runs, so the check below reflects the license as it was
                // before the key was released.
                bool isLicenseValid = Singleton<LicenseHelper>.Instance.IsLicenseValid;
                Singleton<Logger>.Instance.Info("Starting internal uninstall...");
                Singleton<Logger>.Instance.Info("Unregister file associations and shell extension...");
                LoadPlugInsFromStandardFolder();
                ShellRegistrationHelper.Setup(false, FileAssociationMode.None);
                Singleton<Logger>.Instance.Info("Release license key...");
                Singleton<LicenseHelper>.Instance.ReleaseKey();
                Singleton<Logger>.Instance.Info("Try tracking uninstall...");
                Singleton<AnalyticsHelper>.Instance.TrackUnInstall();
                Singleton<Logger>.Instance.Info("Successfully finished internal uninstall.");
                // Without a valid license, a web page for the uninstall is opened with the
                // program's version in its query string.
                if (!isLicenseValid)
                {
                    Launcher.Start(string.Format("\"http://www.vendor.example/bulkwatermark/uninstall/?version={0}\"", Singleton<AppHelper>.Instance.Version));
                }
            }

            if (options.RegisterShellExtension || options.UnRegisterShellExtension || options.RegisterFileAssociations || options.UnRegisterFileAssociations)
            {
                bool? registerShellExtension = null;
                // Register takes precedence over unregister when both are given. When neither is
                // given, the value stays null and is passed to ShellRegistrationHelper.Setup as
                // null.
                if (options.RegisterShellExtension)
                {
                    Singleton<Logger>.Instance.Info("Registering shell extension...");
                    registerShellExtension = true;
                }
                else if (options.UnRegisterShellExtension)
                {
                    Singleton<Logger>.Instance.Info("Unregistering shell extension...");
                    registerShellExtension = false;
                }

                FileAssociationMode? fileAssociationMode = null;
                if (options.RegisterFileAssociations)
                {
                    // For example, --registerFileAssociations --useHkcu gives ForMe for the
                    // current user, while leaving out --useHkcu gives ForAll.
                    fileAssociationMode = options.UseHkcu ? FileAssociationMode.ForMe : FileAssociationMode.ForAll;
                    Singleton<Logger>.Instance.InfoFormat("Registering file associations for {0}...", options.UseHkcu ? "current user" : "all users");
                }
                else if (options.UnRegisterFileAssociations)
                {
                    fileAssociationMode = FileAssociationMode.None;
                    Singleton<Logger>.Instance.Info("Unregistering file associations...");
                }

                if (!registerShellExtension.HasValue && !fileAssociationMode.HasValue)
                {
                    return;
                }

                LoadPlugInsFromStandardFolder();
                ShellRegistrationHelper.Setup(registerShellExtension, fileAssociationMode);
                Singleton<Logger>.Instance.Info("Shell operations finished.");
            }

            // Only attempted where RestartManager.IsCompatible returns true. A failure is logged
            // and not rethrown, so the sample step and the exit below still run.
            if (options.ShutdownShellExtension && RestartManager.IsCompatible())
            {
                Singleton<Logger>.Instance.Info("Shutting down shell extension...");
                try
                {
                    RestartManager.RestartBlockedFilePaths(new[] { ShellExtensionDefinitions.ShellAssemblyFilePath });
                    Singleton<Logger>.Instance.Info("Successfully shut down shell extension.");
                }
                catch (Exception ex)
                {
                    Singleton<Logger>.Instance.Error("Error while shutting down shell extension.", ex);
                }
            }

            if (options.AddSamplesToRecentFiles)
            {
                AddSamplesToRecentFiles();
            }

            Environment.Exit(0);
        }

        /// <summary>
        /// Handles the switches that lead to the window or to a silent run. It returns false for an
        /// invalid profile, or when a profile with images from the shell extension has been handed
        /// to the wizard, and true otherwise. A silent run ends the process instead of returning.
        /// </summary>
        public bool RunUICommandLineArguments(CommandLineOptions options, Func<MainWindow> mainWindowResolver)
        {
            // The input readers and the other plug-ins are needed by the wizard and the silent run.
            LoadPlugInsFromStandardFolder();
            bool hasOutputFolder = !string.IsNullOrEmpty(options.WatermarkOutputFolder);
            bool hasProfile = !string.IsNullOrEmpty(options.OpenProfile);

            // A profile without an output folder is opened in the wizard. With an output folder,
            // the profile is only used by the silent run further down.
            if (hasProfile && !hasOutputFolder)
            {
                if (File.Exists(options.OpenProfile))
                {
                    // A null result means the file could not be read as a profile.
                    WatermarkProfile profile = UiExceptionHelper.LoadProfileFromFile(options.OpenProfile);
                    if (profile == null)
                    {
                        Console.WriteLine(Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkApp", "CommandLine.Errors.ProfileInvalid"));
                        // A program started with it has no window to show, so it ends; a running
                        // one it was handed to stays open.
                        if (System.Windows.Application.Current.MainWindow == null)
                            System.Windows.Application.Current.Shutdown();
                        return false;
                    }

                    // The profile is stored on the wizard before its batch list page is shown.
                    Singleton<WizardController>.Instance.Profile = profile;
                    Singleton<WizardController>.Instance.ShowViewModel<BatchListViewModel>();

                    // Without a resolver, the profile is loaded but no window is shown and no
                    // recent file is added. From the shell extension, the window stays hidden here
                    // and the file is recorded with false as the second argument.
                    if (mainWindowResolver != null)
                    {
                        if (options.CalledFromShellExtension)
                        {
                            RecentFileHelper.AddRecentFile(options.OpenProfile, false);
                        }
                        else
                        {
                            mainWindowResolver().Show();
                            RecentFileHelper.AddRecentFile(options.OpenProfile);
                        }
                    }
                }
                else if (IsRunningFromCommandLine)
                {
                    Console.WriteLine(Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkApp", "CommandLine.Errors.ProfileNotFound", options.OpenProfile));
                }
            }

            if (options.AddPathsToBatchList != null)
            {
                var batchImages = new List<BatchImage>();
                BatchListHelper.AddImagesToBatchList(batchImages, options.AddPathsToBatchList);

                // Profile, output folder and paths together mean a silent run. GrfX.Startup is
                // called first, then the batch is watermarked with the profile into the folder,
                // and the process exits with code 0.
                if (hasOutputFolder && hasProfile)
                {
                    GrfX.GrfX.Startup();
                    BatchListHelper.WatermarkBatchListSilently(options.OpenProfile, batchImages, options.WatermarkOutputFolder);
                    Environment.Exit(0);
                }
                else
                {
                    // Otherwise the images are only added to the wizard's batch list, each wrapped
                    // in a view model.
                    foreach (BatchImage batchImage in batchImages)
                    {
                        Singleton<WizardController>.Instance.BatchImages.Add(new BatchImageViewModel(batchImage));
                    }

                    // A profile plus images from the shell extension is run as from the wizard; the
                    // main window shows only for the nag and prompt variables pages.
                    if (hasProfile && options.CalledFromShellExtension)
                    {
                        if (Singleton<WizardController>.Instance.DoItFromShellEx())
                            mainWindowResolver().Show();
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Adds each *.bwm file from the bulkWaterMark Profiles folder under the shared documents
        /// folder to the recent file list. A missing folder is skipped quietly, and any exception
        /// is logged instead of thrown.
        /// </summary>
        public void AddSamplesToRecentFiles()
        {
            Singleton<Logger>.Instance.Info("Adding sample files to recent file list...");
            try
            {
                string commonDocuments = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
                string samplesFolder = Path.Combine(commonDocuments, "bulkWaterMark Profiles");
                if (!Directory.Exists(samplesFolder))
                {
                    return;
                }

                string[] sampleFiles = Directory.GetFiles(samplesFolder, "*.bwm");
                // Files are added in descending path order, for example B.bwm before A.bwm.
                foreach (string sampleFile in sampleFiles.OrderByDescending(s => s))
                {
                    RecentFileHelper.AddRecentFile(sampleFile, false);
                }

                Singleton<Logger>.Instance.Info("Successfully finished adding sample files to recent file list.");
            }
            catch (Exception ex)
            {
                Singleton<Logger>.Instance.Error("Error while adding sample files to recent list.", ex);
            }
        }

        private void LoadPlugInsFromStandardFolder()
        {
            // The folder is PlugIns next to this assembly's file; for example, C:\App\x.exe gives
            // C:\App\PlugIns.
            string plugInFolder = Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), "PlugIns");
            Singleton<PlugInHelper>.Instance.LoadPlugInsFromPlugInFolder(plugInFolder);
        }
    }
}
