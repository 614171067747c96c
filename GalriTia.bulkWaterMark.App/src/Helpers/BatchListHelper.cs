using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using GalriTia.bulkWaterMark.App.ViewModels;
using GalriTia.bulkWaterMark.Core.Composition;
using GalriTia.bulkWaterMark.Core.Generators;
using GalriTia.Common.Base;
using GalriTia.Common.Localization;
using GalriTia.GrfX.Framework.Composition;
using GalriTia.GrfX.Framework.Generators;
using GalriTia.GrfX.Framework.PlugIns.IO;

namespace GalriTia.bulkWaterMark.App.Helpers
{
    /// <summary>
    /// Fills batch lists from files and folders, and watermarks a batch list without any UI.
    /// </summary>
    public static class BatchListHelper
    {
        /// <summary>
        /// Adds the readable images among the paths; a folder adds the readable images directly
        /// inside it. Files already in the list are skipped.
        /// </summary>
        public static void AddImagesToBatchList(List<BatchImage> batchImages, List<string> paths)
        {
            foreach (string filename in GetNewImageFiles(batchImages.Select(b => b.Filename), paths))
                batchImages.Add(new BatchImage(filename));
        }

        /// <summary>
        /// Same as above for the wizard's list; insertIndex -1 appends, any other index inserts
        /// there in the given order.
        /// </summary>
        public static void AddImagesToBatchList(ObservableCollection<BatchImageViewModel> batchImages, string[] paths, int insertIndex)
        {
            foreach (string filename in GetNewImageFiles(batchImages.Select(b => b.BatchImage.Filename), paths))
            {
                var batchImageViewModel = new BatchImageViewModel(new BatchImage(filename));
                if (insertIndex < 0)
                    batchImages.Add(batchImageViewModel);
                else
                    batchImages.Insert(insertIndex++, batchImageViewModel);
            }
        }

        /// <summary>
        /// Loads the profile and watermarks the images into the output folder.
        /// </summary>
        public static void WatermarkBatchListSilently(string profileFilename, List<BatchImage> batchImages, string outputFolder)
        {
            WatermarkProfile profile;
            try
            {
                profile = Profile<WatermarkProfile>.FromFile(profileFilename);
            }
            catch (Exception ex)
            {
                Singleton<Logger>.Instance.Error("Error when loading Profile.", ex);
                Console.WriteLine(Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkApp", "CommandLine.Errors.ProfileInvalid"));
                return;
            }

            profile.OutputSettings.FileMode = OutputFileMode.NewFolder;
            profile.OutputSettings.OutputPath = Path.GetFullPath(outputFolder);
            WatermarkBatchList(profile, batchImages);
            profile.Dispose();
        }

        /// <summary>
        /// Renders every image with the profile's output settings, numbered from its start index;
        /// errors are written to the console and the log, and the next image goes on. Each image's
        /// result is handed to imageWatermarked (the exception, or null on success).
        /// </summary>
        public static void WatermarkBatchList(WatermarkProfile profile, List<BatchImage> batchImages, Action<BatchImage, Exception> imageWatermarked = null)
        {
            profile.ExpressionResolver.BatchImages = batchImages;

            int runningNumber = profile.OutputSettings.RenameStartIndex;
            var generator = new BatchImageGenerator(profile);
            foreach (BatchImage batchImage in batchImages)
            {
                batchImage.RunningNumber = runningNumber++;
                Exception error = null;
                try
                {
                    generator.GenerateBatchImage(batchImage);
                    Console.WriteLine(batchImage.Filename);
                }
                catch (Exception ex)
                {
                    Singleton<Logger>.Instance.Error(string.Format("Error when watermarking \"{0}\".", batchImage.Filename), ex);
                    Console.WriteLine("{0}: {1}", batchImage.Filename, ex.Message);
                    error = ex;
                }
                finally
                {
                    batchImage.Reset();
                }
                if (imageWatermarked != null)
                    imageWatermarked(batchImage, error);
            }
        }

        private static IEnumerable<string> GetNewImageFiles(IEnumerable<string> existingFilenames, IEnumerable<string> paths)
        {
            var known = new HashSet<string>(existingFilenames.Select(Path.GetFullPath), StringComparer.OrdinalIgnoreCase);
            foreach (string path in paths)
            {
                IEnumerable<string> files;
                if (Directory.Exists(path))
                    files = Directory.GetFiles(path).OrderBy(f => f, StringComparer.OrdinalIgnoreCase);
                else if (File.Exists(path))
                    files = new[] { path };
                else
                    continue;

                foreach (string file in files.Select(Path.GetFullPath))
                {
                    string extension = Path.GetExtension(file).Replace(".", string.Empty).ToLowerInvariant();
                    if (IOPlugInHelper.SupportedInputExtensions.Contains(extension) && known.Add(file))
                        yield return file;
                }
            }
        }
    }
}
