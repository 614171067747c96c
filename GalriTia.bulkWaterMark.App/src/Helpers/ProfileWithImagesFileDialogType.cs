/*
 * Defines an open-only file dialog type that lists profiles together with image files.
 */
using GalriTia.Common.Base;
using GalriTia.Common.Localization;
using GalriTia.Common.UI.FileDialog;
using GalriTia.GrfX.Framework.FileDialogs;

namespace GalriTia.bulkWaterMark.App.Helpers {
	public class ProfileWithImagesFileDialogType : ImageFileDialogType {
		public override string OpenTitle {
			get { return Singleton<LocalizationHelper>.Instance.ResolveLocalization("ProfileWithImagesFileDialog.OpenTitle"); }
		}

		/// <summary>
		/// Builds a combined filter first, then the profile filter, then the base image filters.
		/// With allFileExtensions "*.jpg;*.png", the string starts
		/// "&lt;label&gt;|*.bwm;*.jpg;*.png|&lt;label&gt;|*.bwm|" and ends with the filters string
		/// passed in.
		/// </summary>
		protected override string OnGetFilters(string filters, string allFileExtensions, FileDialogMode mode) {
			if (mode == FileDialogMode.Save) {
				// Save mode throws because a single save target cannot be both a profile and an
				// image.
				throw new System.InvalidOperationException("Only available when using Open mode. Use ImageFileDialogType instead.");
			}

			return string.Format("{0}|*.bwm;{1}|",
			                     Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkApp",
			                                                                                "ProfileWithImagesFileDialog.AllCompatibleInputFiles"),
			                     allFileExtensions) +
			       string.Format("{0}|*.bwm|{1}",
			                     Singleton<LocalizationHelper>.Instance.ResolveLocalization("bulkWaterMarkApp",
			                                                                                "Profile"), filters);
		}
	}
}
