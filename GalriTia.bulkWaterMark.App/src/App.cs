/*
 * Starts the watermarking application, either as a silent command-line run or as a single-instance
 * WPF window, and reports crashes with the current profiles and the log attached. Main registers
 * the exit cleanup and crash hooks, handles license switches, and then parses the remaining
 * options. If the arguments ask for no UI, or another instance already runs, Main returns before
 * any window is created. Otherwise OnStartup sets up the graphics framework and localization and
 * lets the command-line helper decide whether the main window is shown. Arguments sent to the
 * running instance later go to the same helper through SignalExternalCommandLineArgs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;
using GalriTia.bulkWaterMark.App.Helpers;
using GalriTia.bulkWaterMark.App.ViewModels;
using GalriTia.bulkWaterMark.Core.Composition;
using GalriTia.bulkWaterMark.App.Windows;
using GalriTia.GrfX.Helpers;
using GalriTia.Common.Base;
using GalriTia.Common.CommandLine;
using GalriTia.Common.Localization;
using GalriTia.Common.UI.Base;
using Parser = GalriTia.Common.CommandLine.Parser;
using System.Globalization;

namespace GalriTia.bulkWaterMark.App {
	/// <summary>
	///   bulkWaterMark's App class
	/// </summary>
	public partial class App : Application, Common.UI.Shell.ISingleInstanceApp {
		private const string AppId = "bulkWaterMark";
		/// <summary>
		/// Created on first use by GetMainWindow and then reused, so the startup path and the
		/// argument handlers share one window.
		/// </summary>
		private static MainWindow _mainWindow = null;
		/// <summary>
		/// Filled by ParseCommandLineArguments in Main and read later in OnStartup, so parsing has
		/// to come first.
		/// </summary>
		private static CommandLineOptions _options;

		[STAThread]
		public static void Main(string[] args) {
			// Runs when the process exits by any path, including Environment.Exit from the license
			// switches, and releases the console, the single-instance lock and the graphics
			// framework.
			AppDomain.CurrentDomain.ProcessExit += (s, e) => {
				Singleton<Logger>.Instance.Info("Shutting down SingleInstance...");
				Singleton<CommandLineHelper>.Instance.ShutdownConsole();
				Common.UI.Shell.SingleInstance<App>.Cleanup();
				GrfX.GrfX.Shutdown();
			};       
			
			// Crash reporting and the AppDomain handler are set up before parsing, so failures
			// while parsing are reported too.
			InitializeCrashRpt();
			AppDomain.CurrentDomain.UnhandledException += AppDomainUnhandledException;
			Singleton<CommandLineHelper>.Create();
			var shutDown = false;

			try {
				var result = ParseCommandLineArguments(args);
				// False means either a silent run that has already done its work or a second
				// launch; in both cases the process ends without running the application.
				if (!result || !Common.UI.Shell.SingleInstance<App>.InitializeAsFirstInstance(AppId)) {
					return;
				}
			}
			catch (Exception ex) {
				Singleton<Logger>.Instance.Fatal("Error on starting up the process.", ex);
				ReportException(ex);
				// A startup failure is reported and the process ends without showing any UI.
				shutDown = true;
			}

			if (!shutDown) {
				var application = new App();
				application.InitializeComponent();
				application.Run();
			}
		}
		

		public static MainWindow GetMainWindow() {
			return _mainWindow ?? (_mainWindow = new MainWindow());
		}

		private static void InitializeCrashRpt() {
        	Singleton<Logger>.Instance.Info("Initializing CrashRpt...");
        	// The installed assembly's file version is passed along, so reports can be told apart
        	// by build.
        	Singleton<ManagedCrashRpt>.Instance.Initialize(@"bwm", AppId,
        	                                               FileVersionInfo.GetVersionInfo(typeof (App).Assembly.Location).FileVersion);
        	// Crashes that the reporter catches on its own also get the profiles and the log
        	// attached.
        	Singleton<ManagedCrashRpt>.Instance.CrashRptHandledCrashOccurred += (s, ea) => {
        		                                                               	AddLoadedProfilesToCrashRpt();
        		                                                               	ReportLog();
        		                                                               };
		}

		private static void ReportException(Exception ex) {
			// When a profile fails to load, the file that failed is attached instead of the loaded
			// profiles, but only if that file still exists on disk.
			if (ex is GrfX.Framework.Composition.ProfileLoadException) {
				var profileLoadException = ex as GrfX.Framework.Composition.ProfileLoadException;
				if (File.Exists(profileLoadException.FileName)) {
					var data = File.ReadAllBytes(profileLoadException.FileName);
					Singleton<ManagedCrashRpt>.Instance.AddFile(data, "Profile.bwm", "bulkWaterMark Profile");
				}
			}
			else {
				AddLoadedProfilesToCrashRpt();
			}

			// The log is attached last, after the profile files, and just before the report is
			// sent.
			ReportLog();
			Singleton<ManagedCrashRpt>.Instance.ReportException(ex);
		}

		private static void AddLoadedProfilesToCrashRpt() {
			// A profile held by the wizard takes precedence; only when it is null is every loaded
			// WatermarkProfile from the editor attached, each under the same name.
			if (Singleton<WizardController>.Instance.Profile != null) {
				Singleton<ManagedCrashRpt>.Instance.AddFile(
					Singleton<WizardController>.Instance.Profile.SaveToBytes(), "Profile.bwm", "bulkWaterMark Profile");
			}
			else {
				foreach (WatermarkProfile profile in
					GalriTia.GrfX.Framework.UserControls.ProfileEditorControl.CurrentlyLoadedProfiles.
						OfType<WatermarkProfile>()) {
					Singleton<ManagedCrashRpt>.Instance.AddFile(profile.SaveToBytes(), "Profile.bwm",
					                                            "bulkWaterMark Profile");
				}
			}
		}


		private static void ReportLog() {
			Singleton<Logger>.Instance.Info("Shutting down log before reporting to CrashRpt...");
			// The logger is closed before its file is read and attached.
			Singleton<Logger>.Instance.Close();
			var data = File.ReadAllBytes(Singleton<Logger>.Instance.Filename);
			Singleton<ManagedCrashRpt>.Instance.AddFile(data, "bulkWaterMark.log", "Log");
		}

		/// <summary>
		/// 	Initializes the application
		/// </summary>
		/// <param name = "e"></param>
		protected override void OnStartup(StartupEventArgs e) {
			base.OnStartup(e);
			// Marking these exceptions as handled keeps the application running after each one is
			// reported.
			DispatcherUnhandledException += AppDispatcherUnhandledException;

			// Without this override, WPF elements format numbers and dates for en-US and not for
			// the user's culture.
			FrameworkElement.LanguageProperty.OverrideMetadata(
				typeof (FrameworkElement), new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(CultureInfo.CurrentCulture.IetfLanguageTag)));

			GrfX.GrfX.Startup();
			Singleton<LocalizationHelper>.Instance.LoadAssembly(typeof(WatermarkProfile).Assembly);

			// The helper decides from the options whether the main window should open, and gets
			// GetMainWindow so it can create the window only when it needs it.
			var isMainWindow = Singleton<CommandLineHelper>.Instance.RunUICommandLineArguments(_options, GetMainWindow);
			if (isMainWindow)
				GetMainWindow().Show();

			// Called only after the window logic has run.
			Common.UI.Shell.SingleInstance<App>.StartupDone();
		}

		private void AppDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e) {
			ReportException(e.Exception);
			e.Handled = true;
		}

		private static void AppDomainUnhandledException(object sender, UnhandledExceptionEventArgs e) {
			var ex = e.ExceptionObject as Exception;
			if (ex != null) {
				ReportException(ex);
			}
		}

		private static bool ParseCommandLineArguments(string[] args) {
			if (args != null) {
				Singleton<Logger>.Instance.InfoFormat("Started bulkWaterMark with parameters \"{0}\".", string.Join(" ", args));
			}

			// License switches are checked first; activating or releasing a key exits the process
			// right away, with code 0 on success and otherwise the license type or 1.
			ParseLicenseCommandLineArguments(args);
			_options = new CommandLineOptions();
			Parser parser = Parser.Default;
			bool showUi;
			if (parser.ParseArguments(args, _options)) {
				showUi = _options.ShowUI;
			}
			else {
				// Arguments that fail to parse do not stop the application; the UI is shown as if
				// no options had been given.
				return true;
			}

			if (!showUi) {
				// A silent run (profile, output folder and input paths) watermarks and exits here.
				if (!string.IsNullOrEmpty(_options.WatermarkOutputFolder)) {
					Singleton<LocalizationHelper>.Instance.LoadAssembly(typeof(WatermarkProfile).Assembly);
					// A null window factory runs the watermark job without creating a window.
					Singleton<CommandLineHelper>.Instance.RunUICommandLineArguments(_options, null);
				}
				Singleton<CommandLineHelper>.Instance.RunMaintenanceCommandLineArguments(_options);
			}
            
			// Returning false here makes Main exit after the silent and maintenance work.
			return showUi;
		}

		private static void ParseLicenseCommandLineArguments(string[] args) {
			var licenseCommandLineOptions = new LicenseCommandLineOptions();
			if (Parser.Default.ParseArguments(args, licenseCommandLineOptions)) {
				if (!string.IsNullOrEmpty(licenseCommandLineOptions.ActivateKey)) {
					Singleton<Logger>.Instance.Info("Activating key...");
					LicenseInfo licenseInfo;
					var activationResult = Singleton<LicenseHelper>.Instance.ActivateKey(licenseCommandLineOptions.ActivateKey, out licenseInfo);
					Singleton<Logger>.Instance.Info(activationResult ? "Successfully activated key." : "Activating key failed.");
					// A failed activation exits with the numeric license type as its code.
					Environment.Exit(activationResult ? 0 : (int) licenseInfo.LicenseType);
				}
				else if (licenseCommandLineOptions.ReleaseKey) {
					Singleton<Logger>.Instance.Info("Releasing key...");
					var releaseResult = Singleton<LicenseHelper>.Instance.ReleaseKey();
					Singleton<Logger>.Instance.Info(releaseResult == ReleaseResult.Success ? "Successfully released key." : "Releasing key failed.");
					Environment.Exit((releaseResult == ReleaseResult.Success) ? 0 : 1);
				}
			}
		}

		public bool SignalExternalCommandLineArgs(string[] args) {
			var options = new CommandLineOptions();
			if (Parser.Default.ParseArguments(args, options)) {
				// The main window is created if it does not exist yet; the method returns true
				// even when the arguments do not parse.
				Singleton<CommandLineHelper>.Instance.RunUICommandLineArguments(options, GetMainWindow);
			}
			return true;
		}
	}
}
