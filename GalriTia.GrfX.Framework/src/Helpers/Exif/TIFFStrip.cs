/*
 * Holds a private copy of one strip's bytes, taken from a larger buffer at the given offset and
 * length.
 */
using System;

namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    internal class TIFFStrip
    {
        internal byte[] Data { get; private set; }

        internal TIFFStrip(byte[] data, uint offset, uint length)
        {
            Data = new byte[length];
            Array.Copy(data, offset, Data, 0, length);
        }
    }
}
