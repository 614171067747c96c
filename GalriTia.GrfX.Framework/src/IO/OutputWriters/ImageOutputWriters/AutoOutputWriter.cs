/*
 * Chooses an output writer from the IO plug-ins by file extension and delegates writing to it.
 */
using System;
using System.Drawing;
using System.IO;
using GalriTia.GrfX.Framework.PlugIns.IO;
using GalriTia.Common.PlugIn;

namespace GalriTia.GrfX.Framework.IO.OutputWriters.ImageOutputWriters
{
	public class AutoOutputWriter : OutputWriterBase
	{
		/// <summary>
		/// When no writer matches, an input reader for the same extension means the format can be
		/// read but not written. That case raises AutoOutputWriterException with the format's
		/// display name and extensions. Otherwise a plain OutputWriterException is raised.
		/// </summary>
		public IOutputWriter GetOutputWriterForExtension(string extension)
		{
			var outputWriter = IOPlugInHelper.GetOutputWriterForExtension(extension);
			if (outputWriter == null)
			{
				// See if there is a supporting input reader that uses that extension to give better error message
				var inputReader = IOPlugInHelper.GetInputReaderForExtension(extension);
				if (inputReader == null)
					throw new OutputWriterException(string.Format("No output writer found for extension {0}.", extension), null);
				throw new AutoOutputWriterException(PlugInHelper.Instance.GetPlugInFromFactoryType(inputReader.GetType()).DisplayName, inputReader.FileExtensions);
			}
			return outputWriter;
		}

		/// <summary>
		/// The writer is looked up on every call, so a failed lookup throws before anything is
		/// written to the stream.
		/// </summary>
		public void Write(string extension, Image image, Stream outputStream)
		{
			var outputWriter = GetOutputWriterForExtension(extension);
			outputWriter.Write(image, outputStream);
		}

		protected override void OnWrite(Image image, Stream outputStream, OutputWriterSettings outputWriterSettings)
		{
			// Only Write with an extension does any work. The inherited Write overloads reach this
			// method, and InternalOnWrite wraps the NotSupportedException in an
			// OutputWriterException.
			throw new NotSupportedException();
		}
	}
}
