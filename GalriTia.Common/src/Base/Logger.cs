using System;
using System.IO;
using System.Reflection;
using log4net;
using log4net.Appender;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace GalriTia.Common.Base
{
	/// <summary>
	/// Application log written through log4net to %LocalAppData%\GalriTia\[AppId]\[AppId].log. It is
	/// configured in code, since no configuration file ships, and it stays free of WPF so it also works
	/// before any Application exists and inside explorer.exe.
	/// </summary>
	public class Logger : Singleton<Logger>
	{
		#region Fields

		private ILog _log;
		private Hierarchy _repository;

		#endregion

		#region Construction

		protected override void OnCreated()
		{
			// The AppId is taken from the entry assembly the way AppHelper does it, without touching
			// AppHelper itself (it names WPF types).
			var asm = Assembly.GetEntryAssembly() ?? GetType().Assembly;
			string appId = asm.GetName().Name;

			Filename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
				"GalriTia", appId, appId + ".log");

			var layout = new PatternLayout("%date [%thread] %-5level - %message%newline%exception");
			layout.ActivateOptions();

			// The app, a second instance and the shell extension may log at the same time, so the file
			// is only locked while writing.
			var appender = new RollingFileAppender
			{
				File = Filename,
				AppendToFile = true,
				RollingStyle = RollingFileAppender.RollingMode.Size,
				MaximumFileSize = "1MB",
				MaxSizeRollBackups = 1,
				StaticLogFileName = true,
				LockingModel = new FileAppender.MinimalLock(),
				Layout = layout
			};
			appender.ActivateOptions();

			// An own repository keeps the host's log4net setup (e.g. inside explorer.exe) untouched.
			_repository = (Hierarchy)LogManager.CreateRepository("GalriTia." + appId);
			_repository.Root.AddAppender(appender);
			_repository.Configured = true;
			_log = LogManager.GetLogger(_repository.Name, appId);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Full path of the log file.
		/// </summary>
		public string Filename
		{
			get;
			private set;
		}

		#endregion

		#region Methods

		public void Info(string message)
		{
			_log.Info(message);
		}

		public void InfoFormat(string format, params object[] args)
		{
			_log.InfoFormat(format, args);
		}

		public void Warn(string message, Exception exception)
		{
			_log.Warn(message, exception);
		}

		public void Error(string message, Exception exception)
		{
			_log.Error(message, exception);
		}

		public void ErrorFormat(string format, params object[] args)
		{
			_log.ErrorFormat(format, args);
		}

		public void Fatal(string message, Exception exception)
		{
			_log.Fatal(message, exception);
		}

		/// <summary>
		/// Flushes and closes the log file so it can be read whole; later messages are dropped.
		/// </summary>
		public void Close()
		{
			_repository.Shutdown();
		}

		#endregion
	}
}
