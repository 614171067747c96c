// Stand-in for SharpShell's SharpThumbnailHandler (library SharpShell): the base of a thumbnail
// handler shell extension. The Explorer host is not rebuilt: whatever hosts the server hands on the
// file's stream and asks GetThumbnailImage.
using System.Drawing;
using System.IO;

namespace SharpShell.SharpThumbnailHandler
{
    public abstract class SharpThumbnailHandler
    {
        /// <summary>
        /// The stream of the file a thumbnail is asked for, set by the host.
        /// </summary>
        public Stream SelectedItemStream { get; set; }

        protected abstract Bitmap GetThumbnailImage(uint width);
    }
}
