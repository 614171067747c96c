/*
 * Provides the Explorer thumbnail for .bwm profile files. It reads the preview image stored inside
 * the profile from the stream that SharpShell supplies.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using GalriTia.bulkWaterMark.Core.Composition;
using GalriTia.Common.Base;
using SharpShell.Attributes;
using SharpShell.SharpThumbnailHandler;

namespace GalriTia.bulkWaterMark.Shell
{
    [ComVisible(true)]
    [COMServerAssociation(AssociationType.FileExtension, ".bwm")]
    [Guid("bf4f2f62-2600-3515-92aa-0d1e8b2be31c")]
    public class ProfileThumbnail : SharpThumbnailHandler
    {
        protected override Bitmap GetThumbnailImage(uint width)
        {
            try
            {
                return WatermarkProfile.LoadPreviewImageFromStream(SelectedItemStream);
            }
            catch (Exception ex)
            {
                Singleton<Logger>.Instance.Error("Error while loading thumbnail.", ex);
            }
            finally
            {
                // Runs on success and on failure, after the preview has been read, so the item
                // stream is never left open.
                SelectedItemStream.Dispose();
            }

            // Reached only after an exception, which has already been logged; a null result means
            // Explorer gets no thumbnail.
            return null;
        }
    }
}
