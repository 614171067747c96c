namespace GalriTia.Common.UI.FileDialog
{
    public enum FileDialogMode
    {
        Open, Save
    }

    public enum FileDialogFilterUsage
    {
        OpenSave, OpenOnly, SaveOnly
    }

    public interface IFileDialogType
    {
        string OpenTitle { get; }
        string SaveTitle { get; }
        /// <summary>
        /// Returns the filter string for opening or saving, depending on the mode.
        /// </summary>
        string GetFilters(FileDialogMode mode);
    }
}
