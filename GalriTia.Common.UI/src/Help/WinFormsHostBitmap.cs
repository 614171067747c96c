using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Forms.Integration;

namespace GalriTia.Common.UI.Help
{
    /// <summary>
    /// A snapshot Image shown in place of a WindowsFormsHost while spotlight adorners dim the
    /// window, with the adorners that still need it.
    /// </summary>
    internal class WinFormsHostBitmap
    {
        private readonly List<SpotlightAdorner> _activeAdorners = new List<SpotlightAdorner>();

        public WinFormsHostBitmap(WindowsFormsHost windowsFormsHost, Image image)
        {
            WindowsFormsHost = windowsFormsHost;
            Image = image;
        }

        public WindowsFormsHost WindowsFormsHost { get; private set; }

        public Image Image { get; private set; }

        public List<SpotlightAdorner> ActiveAdorners
        {
            get { return _activeAdorners; }
        }
    }
}
