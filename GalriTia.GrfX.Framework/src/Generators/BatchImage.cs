/*
 * One input picture of a batch run, read lazily from its file through the I/O plug-ins and
 * optionally resized for output. Load, Reset and Rotate share one lock around the original bitmap.
 * The Size setter builds a resized copy from a clone of the original, either in pixels or as a
 * percentage of it. Rotate rewrites the source file on disk with the rotation applied and then
 * reloads it, so it needs a writer for the file's extension. Dispose frees both bitmaps through
 * Reset.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using GalriTia.Common.Base;
using GalriTia.Common.Extensions;
using GalriTia.Common.Localization;
using GalriTia.Common.UI.UndoRedo;
using GalriTia.GrfX.Framework.Composition;
using GalriTia.GrfX.Framework.Helpers;
using GalriTia.GrfX.Framework.Helpers.Exif;
using GalriTia.GrfX.Framework.IO.InputReaders;
using GalriTia.GrfX.Framework.IO.OutputWriters;
using GalriTia.GrfX.Framework.PlugIns.IO;

namespace GalriTia.GrfX.Framework.Generators
{
    public class BatchImage : ICloneable, IDisposable
    {
        /// <summary>
        /// EXIF tag ids for orientation; before rotating, the entry is removed so stored
        /// orientation cannot contradict the rotated pixels.
        /// </summary>
        private const int OrientationTagId = 0x0112;
        private const int ThumbnailOrientationTagId = 0x5029;

        private string _filename;
        private Bitmap _image;
        private Size _size;
        private Bitmap _resizedImage;
        /// <summary>
        /// Null when no file name is given; InputReader, OutputWriter and Rotate rely on it.
        /// </summary>
        private readonly FileInfo _fileInfo;
        private readonly object _lockObject = new object();
        private bool _keepRatio = true;
        private Dictionary<string, string> _variables;
        private OutputSizeMode _sizeMode;
        private IInputReader _inputReader;
        private IOutputWriter _outputWriter;

        public BatchImage(string filename) : this(null, filename) { }

        /// <summary>
        /// A non-empty file name must exist when the object is built, else an IOException is
        /// thrown; a bitmap with the default empty name gets no FileInfo.
        /// </summary>
        public BatchImage(Bitmap image, string filename = "")
        {
            _image = image;
            if (_image != null)
                _size = _image.Size;
            _filename = filename;
            if (!String.IsNullOrEmpty(filename))
            {
                if (!File.Exists(filename))
                {
                    throw new IOException(String.Format("File \"{0}\" not found.", filename));
                }
                _fileInfo = new FileInfo(filename);
            }
        }

        public void Dispose()
        {
            Reset();
        }

        /// <summary>
        /// Shallow copy: the clone shares the bitmaps, the lock object and the cached reader and
        /// writer with the original.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        // File properties
        public string Filename
        {
            get { return _filename; }
        }
        public FileInfo FileInfo
        {
            get { return _fileInfo; }
        }

        public Size Size
        {
            // While a resized copy exists, its actual size is reported rather than the requested
            // value.
            get { return _resizedImage == null ? _size : _resizedImage.Size; }
            set
            {
                if (_size == value)
                    return;

                if (_resizedImage != null)
                    _resizedImage.Dispose();

                // Size.Empty restores the original: the resized copy is dropped and the mode
                // returns to Original; the image must already be loaded.
                if (value == Size.Empty)
                {
                    _size = _image.Size;
                    if (_resizedImage != null)
                    {
                        _resizedImage.Dispose();
                        _resizedImage = null;
                    }
                    _sizeMode = OutputSizeMode.Original;
                    return;
                }

                Load();

                // A first explicit size switches Original to Pixel mode, while Percent stays as
                // set.
                if (_sizeMode == OutputSizeMode.Original)
                {
                    _sizeMode = OutputSizeMode.Pixel;
                }
                var cloneImage = (Bitmap)_image.Clone();

                var width = (float)value.Width;
                var height = (float)value.Height;

                // In Percent mode the value is read as percentages of the original, so 50x50 on an
                // 800x600 original gives 400x300.
                if (_sizeMode == OutputSizeMode.Percent)
                {
                    var originalSize = OriginalSize;
                    width = (originalSize.Width/100.0f)*width;
                    height = (OriginalSize.Height/100.0f)*height;
                }
                // Only the clone is resized, then disposed. _size keeps the requested value rather
                // than the resulting pixel size.
                _resizedImage = cloneImage.Resize((int) width, (int) height, _keepRatio ? BitmapResizeMode.KeepRatio : BitmapResizeMode.Exact, InterpolationMode.HighQualityBicubic);
                cloneImage.Dispose();
                _size = value;
            }
        }

        public Size OriginalSize
        {
            get { return _image != null ? _image.Size : Size.Empty; }
        }

        public Bitmap Image
        {
            get
            {
                // Returns the original when no size is set or the size equals it, otherwise the
                // resized copy.
                return (Size == Size.Empty || Size == OriginalSize)
                    ? OriginalImage
                    : _resizedImage;
            }
        }

        public Bitmap OriginalImage
        {
            get
            {
                Load();
                return _image;
            }
        }
        public Dictionary<string, string> Variables
        {
            get { return _variables; }
        }

        public int RunningNumber { get; set; }

        public bool KeepRatio
        {
            get { return _keepRatio; }
            set { _keepRatio = value; }
        }
        public OutputSizeMode SizeMode
        {
            get { return _sizeMode; }
            set { _sizeMode = value; }
        }
        public bool AutoRotate { get; set; }

        public bool IsLoaded
        {
            get { return _image != null; }
        }


        private IInputReader InputReader
        {
            // Reader and writer are looked up once by the extension without its dot and then
            // cached; Reset clears only the writer.
            get
            { return _inputReader ?? (_inputReader = IOPlugInHelper.GetInputReaderForExtension(_fileInfo.Extension.Replace(".", String.Empty))); }
        }

        private IOutputWriter OutputWriter
        {
            get
            { return _outputWriter ?? (_outputWriter = IOPlugInHelper.GetOutputWriterForExtension(_fileInfo.Extension.Replace(".", String.Empty))); }
        }

        /// <summary>
        /// Frees both bitmaps and clears the size and cached writer, so the next Load reads the
        /// file again.
        /// </summary>
        public void Reset()
        {
            lock (_lockObject)
            {
                if (_image != null)
                {
                    _image.Dispose();
                    _image = null;
                }
                if (_resizedImage != null)
                {
                    _resizedImage.Dispose();
                    _resizedImage = null;
                }
                _size = Size.Empty;
                _outputWriter = null;
            }
        }
        public void Load()
        {
            lock (_lockObject)
            {
                // Loading happens once; later calls return while a bitmap is held.
                if (_image != null)
                    return;

                // AutoRotate is passed to the reader, so it takes effect only if set before the
                // first load.
                _image = IOPlugInHelper.LoadImage(_filename, new InputReaderSettings(){ AutoRotate = this.AutoRotate} );
                _size = _image.Size;
            }
        }
        public void Rotate(RotateFlipType rotateFlipType)
        {
            // Checked first, so an unwritable format leaves the file untouched.
            if (OutputWriter == null)
            {
                throw new InvalidOperationException(
                    "Rotating the original image file of an BatchImage is only possible if the output format is writable.");
            }

            lock (_lockObject)
            {
                if (_image == null)
                {
                    Load();
                }

                // Only the first orientation-related property found is removed.
                var orientationId = _image.PropertyIdList.Cast<int?>().FirstOrDefault(i => (i ?? 0) == OrientationTagId || (i ?? 0) == ThumbnailOrientationTagId);
                if (orientationId.HasValue)
                {
                    var propertyItem = _image.GetPropertyItem(orientationId.Value);
                    _image.RemovePropertyItem(propertyItem.Id);
                }
                _image.RotateFlip(rotateFlipType);

                using (var memoryStream = new MemoryStream())
                {
                    // The rotated bitmap is encoded in memory first; if the writer supports
                    // metadata, EXIF data from the original file, minus orientation, is copied
                    // into that stream.
                    OutputWriter.Write(_image, memoryStream);

                    if (OutputWriter.SupportsMetadata)
                    {
                        using (var originalFilestream = new FileStream(_filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        {
                            CopyExifMetadataHelper.CopyMetadata(originalFilestream, memoryStream, new CopyExifMetadataFlags
                            {
                                TagsToIgnore = new []{ExifTag.Orientation}
                            });
                        }
                    }

                    memoryStream.Flush();
                    // The source file on disk is replaced with the new bytes.
                    File.WriteAllBytes(_filename, memoryStream.ToArray());
                    memoryStream.Close();
                }
                // The bitmap is then read again from the rewritten file with AutoRotate off, since
                // the pixels already carry the rotation.
                Reset();
                AutoRotate = false;
                Load();
            }
        }
    }
}
