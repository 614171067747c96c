/*
 * Converts a raster image into a Windows metafile and writes its bytes to the output stream.
 * OnWrite draws the image into an enhanced metafile created against the image's own device
 * context. It then asks GDI+ for the WMF bytes twice: first for the size, then to fill a buffer of
 * that size. The enhanced metafile handle is freed before the bytes are written, and the stream is
 * rewound afterward.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace GalriTia.GrfX.Framework.IO.OutputWriters
{
    /// <summary>
    /// Implements an output writer object to write Metafile (WMF) files.
    /// Describes output parameters applied to write a graphics document as a Metafile format file. 
    /// </summary>
    [XmlType("WmfOutputWriter")]
    [IOFileExtensions("wmf")]
    public class WmfOutputWriter : ImageOutputWriter
    {
        [Flags]
        private enum EmfToWmfBitsFlags
        {
            EmfToWmfBitsFlagsDefault = 0,
            EmfToWmfBitsFlagsEmbedEmf = 1,
            EmfToWmfBitsFlagsIncludePlaceable = 2,
            EmfToWmfBitsFlagsNoXORClip = 4
        }

        private static int MM_ISOTROPIC = 7;

        private static int MM_ANISOTROPIC = 8;

        protected override ImageFormat ImageFormat
        {
            get { return ImageFormat.Wmf; }
        }

        [DllImport("gdiplus.dll")]
        private static extern uint GdipEmfToWmfBits(IntPtr _hEmf, uint _bufferSize, byte[] _buffer, int _mappingMode, EmfToWmfBitsFlags _flags);

        [DllImport("gdi32.dll")]
        private static extern IntPtr SetMetaFileBitsEx(uint _bufferSize, byte[] _buffer);

        [DllImport("gdi32.dll")]
        private static extern IntPtr CopyMetaFile(IntPtr hWmf, string filename);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteMetaFile(IntPtr hWmf);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteEnhMetaFile(IntPtr hEmf);

        protected override void OnWrite(Image image, Stream outputStream, OutputWriterSettings outputWriterSettings)
        {
            Metafile metafile = null;
            using (Graphics graphics = Graphics.FromImage(image))
            {
                // The image's device context only serves as the reference for the new metafile and
                // is released before the graphics object is disposed.
                IntPtr hdc = graphics.GetHdc();
                metafile = new Metafile(hdc, EmfType.EmfOnly);
                graphics.ReleaseHdc(hdc);
            }
            using (Graphics metafileGraphics = Graphics.FromImage(metafile))
            {
                metafileGraphics.DrawImage(image, 0, 0);
            }
            // After this call the Metafile no longer owns the handle, so DeleteEnhMetaFile below
            // must free it.
            IntPtr henhmetafile = metafile.GetHenhmetafile();
            // A zero size with a null buffer makes the call return only the byte count needed;
            // anisotropic mapping lets x and y scale independently.
            uint bufferSize = GdipEmfToWmfBits(henhmetafile, 0u, null, MM_ANISOTROPIC, EmfToWmfBitsFlags.EmfToWmfBitsFlagsDefault);
            byte[] buffer = new byte[bufferSize];
            GdipEmfToWmfBits(henhmetafile, bufferSize, buffer, MM_ANISOTROPIC, EmfToWmfBitsFlags.EmfToWmfBitsFlagsDefault);
            DeleteEnhMetaFile(henhmetafile);
            outputStream.Write(buffer, 0, (int)bufferSize);
            // Rewinds so the caller reads the WMF from its start, which requires a seekable
            // stream.
            outputStream.Seek(0L, SeekOrigin.Begin);
        }
    }

}
