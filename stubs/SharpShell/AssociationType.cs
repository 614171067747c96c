// Stand-in for SharpShell's AssociationType (library SharpShell): the kinds of shell item a server is
// associated with, as GalriTia.bulkWaterMark.Shell names them.
namespace SharpShell.Attributes
{
    public enum AssociationType
    {
        FileExtension,
        AllFilesAndFolders
    }
}
