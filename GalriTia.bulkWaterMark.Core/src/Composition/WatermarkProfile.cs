/*
 * Defines an XML-serializable watermark profile that keeps output settings beside its layer groups
 * and can build, read and render a small preview image. FromImageFile seeds a new profile with one
 * image layer in its single layer group. The OnInitialize and OnLayerGroupCreated overrides supply
 * default OutputSettings and WatermarkSettings. LoadPreviewImageFromFile opens a profile file and
 * hands the stream to LoadPreviewImageFromStream, which decodes the Base64 Preview element.
 * RenderPreviewImage renders a deep clone through WatermarkGenerator and fits the result into a 50
 * by 50 square.
 */
using System;
using System.Linq;
using GalriTia.GrfX.Framework.Composition;
using System.IO;
using GalriTia.Common.Base;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using GalriTia.Common.Extensions;
using GalriTia.GrfX.Framework.Helpers.Extensions;
using GalriTia.bulkWaterMark.Core.Generators;

namespace GalriTia.bulkWaterMark.Core.Composition
{
    [XmlRoot("bulkWaterMark.Profile")]
    public class WatermarkProfile : Profile<WatermarkProfile>
    {
        /// <summary>
        /// True only when a file name is set and a file by that name exists; a relative name, such
        /// as the one FromImageFile sets, is checked against the current directory.
        /// </summary>
        public bool HasBeenSaved
        {
            get { return !string.IsNullOrEmpty(FileName) && File.Exists(FileName); }
        }

        [XmlElement("OutputSettings")]
        public OutputSettings OutputSettings
        {
            get { return GetProperty<OutputSettings>("OutputSettings"); }
            set { SetProperty(value, "OutputSettings"); }
        }

        /// <summary>
        /// The profile file name is the image's base name with a .bwm extension and no folder, so
        /// C:\img\logo.png gives logo.bwm; Single throws unless the new profile has exactly one
        /// layer group.
        /// </summary>
        public static WatermarkProfile FromImageFile(string imageFilename)
        {
            var profile = new WatermarkProfile();
            var fi = new FileInfo(imageFilename);
            profile.FileName = Path.GetFileNameWithoutExtension(fi.Name) + ".bwm";
            profile.LayerGroups.Single().Layers.Add(
                new ImageLayer()
                    {
                        ImageFileName = imageFilename
                    });
            return profile;
        }

        public static Bitmap LoadPreviewImageFromFile(string profileFilename)
        {
            // FileShare.ReadWrite lets the preview be read while another handle has the file open
            // for writing.
            using (var stream = new FileStream(profileFilename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                return LoadPreviewImageFromStream(stream);
        }

        public static Bitmap LoadPreviewImageFromStream(Stream profileStream)
        {
            try
            {
                var doc = new System.Xml.XmlDocument();
                // With no resolver, the document loader does not fetch external DTDs or entities
                // that the XML refers to.
                doc.XmlResolver = null;
                doc.Load(profileStream);
                // The path starts at the document node, so the root element must be named
                // bulkWaterMark.Profile, as the XmlRoot attribute sets.
                var node = doc.SelectSingleNode("bulkWaterMark.Profile/Preview");
                if (node == null)
                    return null;

                using (var s = new MemoryStream(Convert.FromBase64String(node.InnerText)))
                {
                    var image = new Bitmap(s);
                    // Only previews stored at 96 dpi on both axes are accepted. For example, 72 or
                    // 120 dpi gives null and the bitmap is disposed.
                    // GDI+ may still read from the stream, which is closed when this block ends, so
                    // a copy is returned.
                    if (image.HorizontalResolution == image.VerticalResolution &&
                        image.HorizontalResolution > 95f && image.HorizontalResolution <= 96f)
                    {
                        var copy = new Bitmap(image);
                        copy.SetResolution(image.HorizontalResolution, image.VerticalResolution);
                        image.Dispose();
                        return copy;
                    }
                    else
                    {
                        image.Dispose();
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as malformed XML, bad Base64 or image data that cannot be
                // decoded, is logged and gives null; the file name appears in the log only when
                // the stream is a FileStream.
                var fs = profileStream as FileStream;
                if (fs != null)
                    Logger.Instance.Error(String.Format("Error while loading profile preview in file {0}.", fs.Name), ex);
                else
                    Logger.Instance.Error("Error while loading profile from stream.", ex);
                return null;
            }
        }

        protected override void OnInitialize()
        {
            InitializeProperty("OutputSettings", new OutputSettings());
        }

        protected override void OnLayerGroupCreated(LayerGroup layerGroup)
        {
            layerGroup.Settings = new WatermarkSettings();
        }

        protected override Bitmap RenderPreviewImage()
        {
            // Works on a deep clone, so switching off expressions and invalidating layers leave
            // this profile untouched; the clone is disposed at the end.
            using (WatermarkProfile profile = DeepClone())
            {
                WatermarkGenerator generator = new WatermarkGenerator(profile, true);
                generator.RenderContext = new WatermarkRenderContext(new Size(512, 512));
                profile.Layers.ForEach(l =>
                    {
                        // Expressions are switched off for the preview, and each layer is
                        // invalidated after the change.
                        l.ResolveExpressions = false;
                        l.Invalidate();
                    });

                var renderedImage = generator.Render();
                if (renderedImage == null)
                    return null;

                // The code after this expects one side of the result to be 50, so a square result
                // is returned as it is.
                var resizedImage = renderedImage.Resize(50, 50, BitmapResizeMode.DrawToFit, InterpolationMode.HighQualityBicubic);
                renderedImage.Dispose();

                if (resizedImage.Width == resizedImage.Height)
                    return resizedImage;

                // A non-square result is centered on a transparent 50 by 50 canvas; for example, a
                // 31 by 50 image is drawn at x = 25 - ceil(15.5) = 9.
                var finalImage = new Bitmap(50, 50, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
                using(var g = Graphics.FromImage(finalImage))
                    if(resizedImage.Width != 50)
                        g.DrawImage(resizedImage, 25 - (resizedImage.Width / 2f).CastToIntAndCeil(), 0);
                    else
                        g.DrawImage(resizedImage, 0, 25 - (resizedImage.Height / 2f).CastToIntAndCeil());
                resizedImage.Dispose();
                // 96 dpi falls inside the range that LoadPreviewImageFromStream accepts.
                finalImage.SetResolution(96, 96);
                return finalImage;
            }
        }
    }
}
