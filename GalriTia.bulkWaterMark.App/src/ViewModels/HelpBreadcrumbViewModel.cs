using GalriTia.Common.UI.Base;

namespace GalriTia.bulkWaterMark.App.ViewModels
{
    /// <summary>
    /// A help page visited before; its command opens that page again.
    /// </summary>
    public class HelpBreadcrumbViewModel
    {
        public HelpBreadcrumbViewModel(HelpViewModel parent, string name, string pageFilename)
        {
            Name = name;
            PageFilename = pageFilename;
            OpenCommand = new RelayCommand(() => parent.PageFilename = pageFilename);
        }

        public string Name { get; private set; }

        public string PageFilename { get; private set; }

        public IRelayCommand OpenCommand { get; private set; }
    }
}
