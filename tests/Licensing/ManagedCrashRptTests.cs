using System;
using System.IO;
using System.Linq;
using System.Text;
using GalriTia.GrfX.Helpers;
using Xunit;

namespace GalriTia.Tests.Licensing
{
	public class ManagedCrashRptTests
	{
		[Fact]
		public void ReportException_WritesExceptionAndEachAddedFileToLocalFolder()
		{
			string appName = "GalriTiaTests" + Guid.NewGuid().ToString("N");
			string root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), appName);
			var crashRpt = ManagedCrashRpt.Instance;
			crashRpt.Initialize("bwm", appName, "1.0");
			crashRpt.AddFile(Encoding.UTF8.GetBytes("profile"), "Profile.bwm", "bulkWaterMark Profile");
			EventHandler addLog = (s, e) => crashRpt.AddFile(Encoding.UTF8.GetBytes("log"), "bulkWaterMark.log", "Log");
			crashRpt.CrashRptHandledCrashOccurred += addLog;
			try
			{
				crashRpt.ReportException(new InvalidOperationException("Boom in test"));

				var folder = Directory.GetDirectories(Path.Combine(root, "CrashReports")).Single();
				Assert.Contains("Boom in test", File.ReadAllText(Path.Combine(folder, "Report.txt")));
				Assert.Equal("profile", File.ReadAllText(Path.Combine(folder, "1-Profile.bwm")));
				Assert.Equal("log", File.ReadAllText(Path.Combine(folder, "2-bulkWaterMark.log")));
			}
			finally
			{
				crashRpt.CrashRptHandledCrashOccurred -= addLog;
				if (Directory.Exists(root))
					Directory.Delete(root, true);
			}
		}
	}
}
