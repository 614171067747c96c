using System.Collections.Generic;

namespace GalriTia.GrfX.Framework.IO
{
    /// <summary>
    /// Generic input/output support information.
    /// </summary>
    public interface IInputOutput
    {
        /// <summary>
        /// Gets a list of handled file extensions, starting with dot (.).
        /// Extension names should be stored in lower case for instance:
        /// <code>
        /// List.&lt;string&gt; { ".png", ".jpg", ".jpeg" }
        /// </code>
        /// </summary>
        IEnumerable<string> FileExtensions { get; }

        /// <summary>
        /// Gets a value indicating if metadata is supported.
        /// </summary>
        bool SupportsMetadata { get; }

        /// <summary>
        /// Gets a value indicating if transparent backgrounds are supported.
        /// </summary>
        bool SupportsTransparency { get; }
    }
}
