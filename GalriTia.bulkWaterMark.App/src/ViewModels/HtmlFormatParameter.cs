/*
 * A plain holder of four settable string identifiers, with no logic of its own.
 */
namespace GalriTia.bulkWaterMark.App.ViewModels
{
    public class HtmlFormatParameter
    {
        public string DescriptionId { get; set; }
        public string ImageResourceId { get; set; }
        public string SpotlightId { get; set; }
        public string PageResourceId { get; set; }
    }
}
