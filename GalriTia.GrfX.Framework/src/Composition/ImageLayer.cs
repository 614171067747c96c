/*
 * A composition layer that draws a bitmap, either embedded in the saved XML as bytes or loaded
 * from a file whose name is a plain value or an evaluated expression. A change of ImageFileName
 * reaches the OnPropertySet override, which reloads the image and records the name it loaded. The
 * same load reads the top-left pixel as the mask color and, inside one undo transaction, may
 * resize the layer. OnRender reloads when an expression yields a new name, turns a missing or
 * failed image into a warning or error, and draws it with optional fit-within scaling and mask
 * transparency.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq.Expressions;
using System.Xml.Serialization;
using GalriTia.Common.Base;
using GalriTia.Common.Localization;
using GalriTia.Common.UI.FileDialog;
using GalriTia.Common.UI.UndoRedo;
using GalriTia.GrfX.Framework.FileDialogs;
using GalriTia.GrfX.Framework.IO.InputReaders;
using GalriTia.GrfX.Framework.PlugIns.IO;
using GalriTia.GrfX.Framework.UserControls;

namespace GalriTia.GrfX.Framework.Composition
{
    [XmlType("ImageLayer")]
    public class ImageLayer : Layer
    {
        /// <summary>
        /// Name last passed to OnImageFileNameChanged; OnRender compares it with the current stored
        /// name to detect that an expression now yields a different file.
        /// </summary>
        private string _renderedImageFileName;
        /// <summary>
        /// The bitmap actually drawn, set by the Image setter, the byte-array setter or a file
        /// load, and null after a failed load or when a file is missing.
        /// </summary>
        private Image _image;
        /// <summary>
        /// Natural size of the last image, returned by OnGetAutoSize; it starts as 400 by 200 so a
        /// new layer without an image still has an area.
        /// </summary>
        private Size _originalImageSize;
        /// <summary>
        /// Error from the last failed load, kept so OnRender can report it.
        /// </summary>
        private InputReaderException _inputReaderException;

        public ImageLayer()
        {
            InitializeProperty(() => Image);
            InitializeProperty(() => ImageFileName);
            InitializeProperty(() => MaskColor, new XBrush());
            InitializeProperty(() => UseMask, true);
            InitializeProperty(() => ImageSourceType, ImageSourceType.Embedded);
            InitializeProperty(() => KeepRatio, false);

            _originalImageSize = new Size(400, 200);

            InitializeProperty(() => Rectangle, new RectangleF(0, 0, _originalImageSize.Width, _originalImageSize.Height));
        }
        [LayerExpression(typeof(string))]
        [EnablesAutoSize]
        [XmlAttribute("ImageSource")]
        [FileDialogFilename(typeof(ImageFileDialogType))]
        public string ImageFileName
        {
            // Embedded images expose no file name, so the getter hides any stored one; OnRender
            // reads the raw stored value through GetProperty instead.
            get { return ImageSourceType == ImageSourceType.Embedded ? null : GetProperty<string>("ImageFileName"); }
            set { SetProperty(value); }
        }
        [XmlAttribute("SourceType")]
        public ImageSourceType ImageSourceType
        {
            get { return GetProperty<ImageSourceType>("ImageSourceType"); }
            set
            {
                // Switching the source type changes what the ImageFileName getter returns, so a
                // change notice for that property follows.
                SetProperty(value);
                // Update the image
                OnNotifyPropertyChanged("ImageFileName");
            }
        }
        [XmlIgnore]
        public Image Image
        {
            get { return _image; }
            set
            {
                // Assigning an image adopts its pixel size as the actual size and the auto-size
                // source, and marks the source as embedded; value must not be null.
                ActualWidth = value.Width;
                ActualHeight = value.Height;
                _image = value;
                _originalImageSize = value.Size;
                ImageSourceType = ImageSourceType.Embedded;
            }
        }
        [XmlElement("Image")]
        public byte[] ImageFromByteArray
        {
            get
            {
                // Only embedded images are stored as bytes; for linked or expression sources null
                // is returned because they are stored by name.
                if (Image == null || ImageSourceType != ImageSourceType.Embedded)
                    return null;
                // Image's TypeConverter encodes the bitmap into a byte array, the form the setter
                // decodes again.
                TypeConverter converter = TypeDescriptor.GetConverter(typeof(Image));
                return (byte[])converter.ConvertTo(Image, typeof(byte[]));
            }
            set
            {
                // On deserialization the bytes are decoded straight into the field, without
                // touching ActualWidth, ActualHeight or the source type as the Image setter does.
                _image = Image.FromStream(new MemoryStream(value));
                _originalImageSize = _image.Size;
            }
        }

        [XmlElement("MaskColor")]
        public XBrush MaskColor
        {
            get { return GetProperty<XBrush>("MaskColor"); }
            set { SetProperty(value); }
        }
        [XmlAttribute("UseMask")]
        public bool UseMask
        {
            get { return GetProperty<bool>("UseMask"); }
            set { SetProperty(value); }
        }
        [XmlAttribute("KeepRatio")]
        public bool KeepRatio
        {
            get { return GetProperty<bool>("KeepRatio"); }
            set { SetProperty(value); }
        }

        protected ImageAttributes ImageAttributesWithMaskColor
        {
            get
            {
                // Adds to the base ImageAttributes a remap from the exact mask color to
                // transparent, so matching pixels vanish when drawn.
                var imgAttrs = ImageAttributes;
                var map = new ColorMap
                {
                    OldColor = MaskColor.Color,
                    NewColor = Color.Transparent
                };
                imgAttrs.SetRemapTable(new[] {map}, ColorAdjustType.Bitmap);
                return imgAttrs;
            }
        }

        protected override void OnPropertySet(string propertyName, object oldValue, object newValue)
        {
            base.OnPropertySet(propertyName, oldValue, newValue);
            // Only file-name changes trigger a reload; other properties are left to the base.
            if (propertyName == "ImageFileName")
                OnImageFileNameChanged((string)newValue);
        }

        /// <summary>
        /// Loads the named image and refreshes derived state; an empty name is only recorded and
        /// keeps the current image.
        /// </summary>
        private void OnImageFileNameChanged(string fileName)
        {
            try
            {
                // Recorded first, even for an empty name, so OnRender does not see the same name
                // as changed again.
                _renderedImageFileName = fileName;
                if (String.IsNullOrEmpty(fileName))
                    return;

                // A missing file sets the image to null without an error; OnRender later reports
                // it as not found.
                _image = File.Exists(fileName) ? IOPlugInHelper.LoadImage(fileName) : null;
                // Only bitmaps update the original size and mask color. Both changes run in one
                // undo transaction, so they undo together.
                var bitmap = _image as Bitmap;
                if (bitmap != null)
                {
                    _originalImageSize = bitmap.Size;
                    using (new UndoRedoTransaction(true))
                    {
                        // Update the background color
                        MaskColor.Color = bitmap.GetPixel(0, 0);
                        // Update size
                        if (AutoSize)
                        {
                            Size = bitmap.Size;
                        }
                    }
                }
                // Reached after any load that did not throw, including a missing file, so an
                // earlier load error is no longer reported.
                _inputReaderException = null;
            }
            catch (InputReaderException exception)
            {
                // Only InputReaderException is caught; the layer then shows an error on render,
                // while other exceptions propagate.
                _image = null;
                _inputReaderException = exception;
            }
        }

        protected override void OnRender(Graphics graphics)
        {
            // Raw stored name, read past the public getter so it is available for messages
            // whatever the source type.
            var fileName = GetProperty<string>("ImageFileName");
            if (ImageSourceType == ImageSourceType.Expression)
            {
                // For expression sources an evaluation error becomes a render error.
                if (ExpressionExceptions.ContainsKey("ImageFileName"))
                    throw new RenderableException(ExpressionExceptions["ImageFileName"].Message,
                        RenderableExceptionType.Error);
                // An expression that currently yields nothing draws nothing and gives no warning.
                // Otherwise a result that differs from the last loaded name triggers a reload.
                if (!String.IsNullOrEmpty(Expressions["ImageFileName"]) && String.IsNullOrEmpty(fileName))
                    return;
                // Check for changes in file name
                if (_renderedImageFileName != fileName)
                    OnImageFileNameChanged(GetProperty<string>("ImageFileName"));
            }

            // With no image, a linked file that now exists is loaded. The checks then run in
            // order: an empty name warns, a recorded load error fails, and a missing file fails.
            if (_image == null)
            {
                // A linked file that has appeared since the name was set is loaded now
                if (!String.IsNullOrEmpty(ImageFileName) && File.Exists(ImageFileName))
                    OnImageFileNameChanged(ImageFileName);
                // Check whether all resources are available
                if (String.IsNullOrEmpty(fileName))
                    throw new RenderableException(
                        Singleton<LocalizationHelper>.Instance.ResolveLocalization("GrfX", "ImageLayer.NoImageSelectedWarning"), RenderableExceptionType.Warning);
                if (_inputReaderException != null)
                    throw new RenderableException(string.Format(Singleton<LocalizationHelper>.Instance.ResolveLocalization("GrfX", "ImageLayer.ErrorLoadingImage"), fileName),
                        RenderableExceptionType.Error);
                if (!File.Exists(ImageFileName))
                    throw new RenderableException(string.Format(Singleton<LocalizationHelper>.Instance.ResolveLocalization("GrfX", "ImageLayer.ImageFileNotFound"), fileName),
                        RenderableExceptionType.Error);
            }

            // Drawing always starts at the graphics origin with this size as the target area.
            var currentSize = ActualSize;

            // Fit-within mode: each axis ratio is area divided by image size, and the smaller
            // ratio scales both axes. For example, a 300x300 area and a 600x200 image give ratios
            // 0.5 and 1.5, so the image is drawn at 300x100.
            if (KeepRatio && !AutoSize)
            {
                // we understand "Keep Ratio" as "Fit Within" mode
                float widthRatio = currentSize.Width / _image.Width;
                float heightRatio = currentSize.Height / _image.Height;

                float useRatio = widthRatio < heightRatio ? widthRatio : heightRatio;

                currentSize = new SizeF(_image.Width * useRatio, _image.Height * useRatio);
            }

            // Both branches map the whole source image into the target rectangle, whose size
            // ToSize truncates to whole pixels.
            if (UseMask)
                graphics.DrawImage(_image, new Rectangle(Point.Empty, currentSize.ToSize()), 0, 0, _image.Width, _image.Height, GraphicsUnit.Pixel, ImageAttributesWithMaskColor);
            else
                graphics.DrawImage(_image, new Rectangle(Point.Empty, currentSize.ToSize()), 0, 0, _image.Width, _image.Height, GraphicsUnit.Pixel);
        }

        /// <summary>
        /// When an embedded or linked layer without an image is added to the editor, a file dialog
        /// opens first and the layer stays hidden while it is open.
        /// </summary>
        protected override void OnLayerAddedToEditor(object sender, LayerAddedToProfileEditorEventArgs eventArgs)
        {
            if (Image == null)
            {
                if (ImageSourceType == ImageSourceType.Embedded || ImageSourceType == ImageSourceType.Link)
                {
                    // Show the property dialog with the image filename
                    IsVisible = false;
                    var showDialog = Singleton<FileDialogHelper>.Instance.ShowDialog(this, i => i.ImageFileName, FileDialogMode.Open, eventArgs.CurrentWindow);
                    // Only an explicit false cancels the insertion; a null result keeps the layer
                    // and makes it visible.
                    if (showDialog.HasValue && !showDialog.Value)
                    {
                        eventArgs.Cancel = true;
                        return;
                    }
                    IsVisible = true;
                }
            }
            // Every image layer, with or without an image, is placed at the point of origin.
            eventArgs.LayerAddedToProfileEditorMode = LayerAddedToProfileEditorMode.AddAtPointOfOrigin;

        }

        protected override void OnChangesAccepted()
        {
            // Accepted edits re-raise the file-name notice so listeners refresh the image.
            OnNotifyPropertyChanged("ImageFileName");
        }

        protected override SizeF? OnGetAutoSize()
        {
            // Auto-size uses the natural size of the last image, or the 400 by 200 default.
            return _originalImageSize;
        }
    }
}
