/*
 * Declares three output file modes: a new folder, the original folder, or a prompt.
 */
namespace GalriTia.bulkWaterMark.Core.Composition
{
    public enum OutputFileMode
    {
        NewFolder,
        OriginalFolder,
        Prompt
    };
}
