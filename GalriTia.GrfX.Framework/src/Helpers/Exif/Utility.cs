/*
 * Reads a whole stream into a byte array, copying it in 32 KB chunks through a memory stream.
 */
using System;
using System.IO;

namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    internal class Utility
    {
        internal static byte[] GetStreamBytes(Stream stream)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                // Rewinds first, so bytes before the caller's current position are included; a
                // non-seekable stream throws here.
                stream.Seek(0, SeekOrigin.Begin);

                byte[] buffer = new byte[32 * 1024];
                Int32 read;
                while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    memoryStream.Write(buffer, 0, read);
                }

                return memoryStream.ToArray();
            }
        }
    }
}
