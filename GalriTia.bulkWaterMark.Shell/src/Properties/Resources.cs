using System.Drawing;
using System.IO;

namespace GalriTia.bulkWaterMark.Shell.Properties
{
    /// <summary>
    /// The menu icons, embedded as PNG files under the names GalriTia.bulkWaterMark.Shell.Resources.[name].png.
    /// </summary>
    internal class Resources
    {
        internal static Bitmap Batchlist
        {
            get { return GetBitmap("Batchlist"); }
        }

        internal static Bitmap Waterdrop
        {
            get { return GetBitmap("Waterdrop"); }
        }

        private static Bitmap GetBitmap(string name)
        {
            // GDI+ may read from the stream after the constructor, so a copy is returned before the
            // stream closes.
            using (Stream stream = typeof(Resources).Assembly.GetManifestResourceStream("GalriTia.bulkWaterMark.Shell.Resources." + name + ".png"))
            using (var image = new Bitmap(stream))
                return new Bitmap(image);
        }
    }
}
