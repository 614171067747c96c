/*
 * Exception for an extension that has a reader but no writer, exposing the format name and its
 * extensions.
 */
using System.Collections.Generic;
using System.Linq;

namespace GalriTia.GrfX.Framework.IO.OutputWriters.ImageOutputWriters
{
    public class AutoOutputWriterException : OutputWriterException
    {
        internal AutoOutputWriterException(string formatName, IEnumerable<string> extensions)
            : base(null, null)
        {
            FormatName = formatName;
            // ToList takes a snapshot, so later changes to the source sequence do not show up
            // here.
            Extensions = extensions.ToList();
        }

        public IEnumerable<string> Extensions { get; private set; }

        public string FormatName { get; private set; }
    }
}
