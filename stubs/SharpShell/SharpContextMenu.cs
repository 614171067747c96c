// Stand-in for SharpShell's SharpContextMenu (library SharpShell): the base of a context menu shell
// extension. The Explorer host is not rebuilt: whatever hosts the server hands on the selected paths
// and asks CanShowMenu and CreateMenu.
using System.Collections.Generic;
using System.Windows.Forms;

namespace SharpShell.SharpContextMenu
{
    public abstract class SharpContextMenu
    {
        /// <summary>
        /// The paths of the items selected in Explorer, set by the host.
        /// </summary>
        public IEnumerable<string> SelectedItemPaths { get; set; }

        protected abstract bool CanShowMenu();

        protected abstract ContextMenuStrip CreateMenu();
    }
}
