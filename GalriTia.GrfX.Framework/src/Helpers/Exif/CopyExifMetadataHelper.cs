using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GalriTia.GrfX.Framework.Helpers.Exif
{
    /// <summary>
    /// Copies the EXIF segment (APP1 "Exif") of a source JPEG into a target JPEG, replacing the
    /// target's own. A source without one, or a target that is no JPEG, is left unchanged.
    /// </summary>
    public static class CopyExifMetadataHelper
    {
        private static readonly byte[] ExifHeader = { (byte) 'E', (byte) 'x', (byte) 'i', (byte) 'f', 0, 0 };

        /// <summary>
        /// Both streams are read from their start; the target must be writable and is rewritten
        /// from its start, e.g. a MemoryStream just filled or a file reopened for writing.
        /// </summary>
        public static void CopyMetadata(Stream source, Stream target, CopyExifMetadataFlags flags)
        {
            byte[] sourceBytes = Utility.GetStreamBytes(source);
            byte[] targetBytes = Utility.GetStreamBytes(target);

            int sourceEnd, targetEnd;
            List<int[]> sourceSegments = GetSegments(sourceBytes, out sourceEnd);
            List<int[]> targetSegments = GetSegments(targetBytes, out targetEnd);
            int[] exifSegment = sourceSegments == null ? null : sourceSegments.FirstOrDefault(s => IsExif(sourceBytes, s));
            if (exifSegment == null || targetSegments == null)
            {
                return;
            }

            // The TIFF block follows marker, length and "Exif\0\0"; its IFDs are rewritten at its end.
            var tiff = new TiffBlock(sourceBytes.Skip(exifSegment[0] + 10).Take(exifSegment[1] - 10).ToArray(), flags);
            tiff.RewriteIfd(4, 1);
            byte[] tiffBytes = tiff.ToArray();
            int segmentLength = 2 + ExifHeader.Length + tiffBytes.Length;
            if (segmentLength > 0xFFFF)
            {
                return;
            }

            using (var output = new MemoryStream())
            {
                output.Write(targetBytes, 0, 2);
                // The Exif segment goes after the leading JFIF (APP0) segments, in place of any Exif segment.
                int leading = targetSegments.TakeWhile(s => targetBytes[s[0] + 1] == 0xE0).Count();
                foreach (var segment in targetSegments.Take(leading))
                {
                    output.Write(targetBytes, segment[0], segment[1]);
                }

                output.Write(new byte[] { 0xFF, 0xE1, (byte) (segmentLength >> 8), (byte) segmentLength }, 0, 4);
                output.Write(ExifHeader, 0, ExifHeader.Length);
                output.Write(tiffBytes, 0, tiffBytes.Length);
                foreach (var segment in targetSegments.Skip(leading).Where(s => !IsExif(targetBytes, s)))
                {
                    output.Write(targetBytes, segment[0], segment[1]);
                }

                output.Write(targetBytes, targetEnd, targetBytes.Length - targetEnd);

                target.Seek(0, SeekOrigin.Begin);
                output.WriteTo(target);
                target.SetLength(output.Length);
            }
        }

        /// <summary>
        /// The marker segments between SOI and the image data as {start, length with marker};
        /// null when the data is no JPEG. end is where the image data (SOS) begins.
        /// </summary>
        private static List<int[]> GetSegments(byte[] jpeg, out int end)
        {
            end = 2;
            if (jpeg.Length < 4 || jpeg[0] != 0xFF || jpeg[1] != 0xD8)
            {
                return null;
            }

            var segments = new List<int[]>();
            while (end + 4 <= jpeg.Length && jpeg[end] == 0xFF && jpeg[end + 1] != 0xDA)
            {
                int length = 2 + (jpeg[end + 2] << 8 | jpeg[end + 3]);
                segments.Add(new[] { end, length });
                end += length;
            }

            return segments;
        }

        private static bool IsExif(byte[] jpeg, int[] segment)
        {
            return jpeg[segment[0] + 1] == 0xE1 && segment[1] >= 4 + ExifHeader.Length &&
                   jpeg.Skip(segment[0] + 4).Take(ExifHeader.Length).SequenceEqual(ExifHeader);
        }

        /// <summary>
        /// A TIFF block whose IFDs are written anew at its end, leaving out ignored tags and adding
        /// the resolution. Values stay where they are, so their offsets remain valid.
        /// </summary>
        private class TiffBlock
        {
            private readonly List<byte> _data;
            private readonly bool _bigEndian;
            private readonly CopyExifMetadataFlags _flags;

            internal TiffBlock(byte[] data, CopyExifMetadataFlags flags)
            {
                _data = new List<byte>(data);
                _bigEndian = data.Length > 0 && data[0] == (byte) 'M';
                _flags = flags;
            }

            internal byte[] ToArray()
            {
                return _data.ToArray();
            }

            /// <summary>
            /// Rewrites the IFD of the given group (1 zeroth, 2 EXIF, 3 GPS, 4 interoperability, 5
            /// first) whose offset is stored at pointerPosition, then the IFDs it points to.
            /// </summary>
            internal void RewriteIfd(int pointerPosition, int group)
            {
                int ifd = (int) Read(pointerPosition, 4);
                if (ifd <= 0 || ifd + 2 > _data.Count)
                {
                    return;
                }

                int count = (int) Read(ifd, 2);
                bool setResolution = group == 1 && _flags.Resolution > 0;
                var entries = new List<byte[]>();
                for (int i = 0; i < count && ifd + 14 + i * 12 <= _data.Count; i++)
                {
                    int tag = (int) Read(ifd + 2 + i * 12, 2);
                    bool ignored = _flags.TagsToIgnore != null && _flags.TagsToIgnore.Contains((ExifTag) (group * 100000 + tag));
                    if (!ignored && !(setResolution && (tag == 282 || tag == 283 || tag == 296)))
                    {
                        entries.Add(_data.GetRange(ifd + 2 + i * 12, 12).ToArray());
                    }
                }

                if (setResolution)
                {
                    // XResolution and YResolution are rationals stored apart; ResolutionUnit 2 (inches) fits in the entry.
                    int resolution = Append(Bytes((uint) _flags.Resolution, 4).Concat(Bytes(1, 4)).ToArray());
                    entries.Add(Entry(282, 5, Bytes((uint) resolution, 4)));
                    entries.Add(Entry(283, 5, Bytes((uint) resolution, 4)));
                    entries.Add(Entry(296, 3, Bytes(2, 2).Concat(new byte[2]).ToArray()));
                    entries = entries.OrderBy(e => Read(e, 0, 2)).ToList();
                }

                int nextPosition = ifd + 2 + count * 12;
                byte[] next = nextPosition + 4 <= _data.Count ? _data.GetRange(nextPosition, 4).ToArray() : new byte[4];
                int newIfd = Append(Bytes((uint) entries.Count, 2).Concat(entries.SelectMany(e => e)).Concat(next).ToArray());
                Write(pointerPosition, Bytes((uint) newIfd, 4));

                for (int i = 0; i < entries.Count; i++)
                {
                    uint tag = Read(entries[i], 0, 2);
                    int valuePosition = newIfd + 2 + i * 12 + 8;
                    if (group == 1 && tag == 34665)
                    {
                        RewriteIfd(valuePosition, 2);
                    }
                    else if (group == 1 && tag == 34853)
                    {
                        RewriteIfd(valuePosition, 3);
                    }
                    else if (group == 2 && tag == 40965)
                    {
                        RewriteIfd(valuePosition, 4);
                    }
                }

                if (group == 1)
                {
                    RewriteIfd(newIfd + 2 + entries.Count * 12, 5);
                }
            }

            private byte[] Entry(ushort tag, ushort type, byte[] value)
            {
                return Bytes(tag, 2).Concat(Bytes(type, 2)).Concat(Bytes(1, 4)).Concat(value).ToArray();
            }

            /// <summary>
            /// Adds the bytes at the end, on an even offset as TIFF wants, and returns that offset.
            /// </summary>
            private int Append(byte[] bytes)
            {
                if (_data.Count % 2 == 1)
                {
                    _data.Add(0);
                }

                int offset = _data.Count;
                _data.AddRange(bytes);
                return offset;
            }

            private void Write(int position, byte[] bytes)
            {
                for (int i = 0; i < bytes.Length; i++)
                {
                    _data[position + i] = bytes[i];
                }
            }

            private uint Read(int position, int size)
            {
                return position + size <= _data.Count ? Read(_data.GetRange(position, size).ToArray(), 0, size) : 0;
            }

            private uint Read(byte[] bytes, int position, int size)
            {
                uint value = 0;
                for (int i = 0; i < size; i++)
                {
                    value |= (uint) bytes[position + i] << 8 * (_bigEndian ? size - 1 - i : i);
                }

                return value;
            }

            private byte[] Bytes(uint value, int size)
            {
                var bytes = new byte[size];
                for (int i = 0; i < size; i++)
                {
                    bytes[i] = (byte) (value >> 8 * (_bigEndian ? size - 1 - i : i));
                }

                return bytes;
            }
        }
    }
}
