/*
 * Static lookups over the registered input-reader and output-writer plug-ins, all made through the
 * PlugInHelper singleton by asking each plug-in for its instance. The extension lists are built on
 * first access and cached in static fields. LoadImage picks the one reader that claims a file's
 * extension, opens the file and returns the decoded Bitmap. The per-extension getters return the
 * first matching reader or writer.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using GalriTia.Common.Base;
using GalriTia.Common.PlugIn;
using GalriTia.GrfX.Framework.IO.InputReaders;
using GalriTia.GrfX.Framework.IO.OutputWriters;
using GalriTia.GrfX.Framework.PlugIns.Interfaces;

namespace GalriTia.GrfX.Framework.PlugIns.IO
{
    public static class IOPlugInHelper
    {
        /// <summary>
        /// Filled on the first read and never reset in this class, so plug-ins registered later do
        /// not appear; entries are lowercased and may repeat.
        /// </summary>
        private static List<string> _supportedOutputExtensions;

        public static IEnumerable<string> SupportedOutputExtensions
        {
            get
            {
                return (_supportedOutputExtensions ?? (_supportedOutputExtensions = Singleton<PlugInHelper>.Instance.GetPlugInsOfType<IOutputWriterPlugIn>().Select(p => p.GetInstance<IOutputWriter>()).SelectMany(o => o.FileExtensions).Select(e => e.ToLowerInvariant()).ToList()));
            }
        }

        private static List<string> _supportedInputExtensions;

        public static IEnumerable<string> SupportedInputExtensions
        {
            get
            {
                return (_supportedInputExtensions ?? (_supportedInputExtensions = Singleton<PlugInHelper>.Instance.GetPlugInsOfType<IInputReaderPlugIn>().Select(p => p.GetInstance<IInputReader>()).SelectMany(i => i.FileExtensions).Select(e => e.ToLowerInvariant()).ToList()));
            }
        }

        public static Bitmap LoadImage(string filename)
        {
            return LoadImage(filename, new InputReaderSettings());
        }

        public static Bitmap LoadImage(string filename, IInputReaderSettings inputReaderSettings)
        {
            var fileInfo = new FileInfo(filename);
            // Strips the dot and lowercases the extension, so "Photo.JPG" gives "jpg";
            // FileInfo.Extension holds only the last segment.
            string extension = fileInfo.Extension.Replace(".", string.Empty).ToLowerInvariant();

            if (SupportedInputExtensions.Contains(extension))
            {
                // Single throws when no reader, or more than one reader, lists the extension, so
                // two input plug-ins sharing an extension make loading fail.
                var inputReader = Singleton<PlugInHelper>.Instance.GetPlugInsOfType<IInputReaderPlugIn>().Select(p => p.GetInstance<IInputReader>()).Single(i => i.FileExtensions.Select(e => e.ToLowerInvariant()).Contains(extension));

                // FileShare.ReadWrite lets the file open while others hold it for writing; the
                // stream is disposed once Read returns, so the reader must finish with it first.
                using (var stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    return inputReader.Read(stream, inputReaderSettings);
                }
            }

            // Reached when no input plug-in lists the extension.
            throw new InputReaderException(string.Format("Input format with extension \"{0}\" not supported.", extension), null);
        }

        public static IInputReader GetInputReaderForExtension(string extension)
        {
            // Unlike LoadImage, this compares the lowercased argument with the reader's extensions
            // as stored, and returns null instead of throwing when none match.
            return (Singleton<PlugInHelper>.Instance.GetPlugInsOfType<IInputReaderPlugIn>().Select(p => p.GetInstance<IInputReader>()).FirstOrDefault(o => o.FileExtensions.Contains(extension.ToLowerInvariant())));
        }

        public static IOutputWriter GetOutputWriterForExtension(string extension)
        {
            // Same lookup for writers: the first match wins, with null when none match.
            return (Singleton<PlugInHelper>.Instance.GetPlugInsOfType<IOutputWriterPlugIn>().Select(p => p.GetInstance<IOutputWriter>()).FirstOrDefault(o => o.FileExtensions.Contains(extension.ToLowerInvariant())));
        }
    }
}
