/*
 * Declares the open and save dialog types for profile (.bwm) files and log (.log) files, with each
 * filter and localized title given by attributes.
 */
using GalriTia.Common.Localization;
using GalriTia.Common.UI.FileDialog;

namespace GalriTia.bulkWaterMark.App.Helpers {
	[FileDialogFilter("Profile", "bwm")]
	[LocalizedObject("ProfileFileDialog")]
	public class ProfileFileDialogType : FileDialogType {}

	[LocalizedObject("LogFileDialog", "OpenTitle")]
	[FileDialogFilter("LogFileDialog.LogFile", "log")]
	public class LogFileDialogType : FileDialogType {}
}
