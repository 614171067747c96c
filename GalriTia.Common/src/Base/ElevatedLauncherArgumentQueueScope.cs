/*
 * Ambient scope that batches elevated launches. While ActiveScope is set,
 * ElevatedLauncherHelper.Run queues its arguments here instead of starting a process. Dispose then
 * starts one elevated process with all the queued arguments joined by spaces.
 */
using System;
using System.Text;

namespace GalriTia.Common.Base
{
	public class ElevatedLauncherArgumentQueueScope : IDisposable
	{
		#region Fields

		private static ElevatedLauncherArgumentQueueScope currentScope;
		private string filename;
		private StringBuilder arguments = new StringBuilder();

		#endregion

		#region Construction

		private ElevatedLauncherArgumentQueueScope()
		{
		}

		#endregion

		#region Properties

		public static ElevatedLauncherArgumentQueueScope ActiveScope
		{
			get { return currentScope; }
		}

		#endregion

		#region Methods

		public static ElevatedLauncherArgumentQueueScope Create()
		{
			// Nested Create calls share the open scope, so the first Dispose ends it for all
			// holders.
			if (currentScope == null)
			{
				currentScope = new ElevatedLauncherArgumentQueueScope();
				return currentScope;
			}

			return currentScope;
		}

		public void Dispose()
		{
			if (currentScope == null)
				return;

			currentScope = null;

			// If the process already runs as administrator, or nothing was queued, the queued
			// arguments are dropped and nothing is launched.
			if (Singleton<ElevatedLauncherHelper>.Instance.IsAdmin ||
				string.IsNullOrEmpty(filename))
				return;

			Singleton<ElevatedLauncherHelper>.Instance.Run(filename, arguments.ToString());
		}

		internal void AddArgument(string filename, string argument)
		{
			// All queued launches must target one file.
			if (this.filename != null && this.filename != filename)
				throw new InvalidOperationException();

			this.filename = filename;

			if (arguments.Length == 0)
				arguments.Append(argument);
			else
				arguments.AppendFormat(" {0}", argument);
		}

		#endregion
	}
}
