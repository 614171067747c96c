/*
 * Plain data for displaying an edition, with constant names for the four editions.
 */
using System.Collections;
using System.Windows.Media;

namespace GalriTia.bulkWaterMark.App.ViewModels
{
    public class EditionViewModel
    {
        public const string Free = "Free";
        public const string Basic = "Basic";
        public const string Pro = "Pro";
        public const string Business = "Business";

        public string Name { get; set; }
        public string Price { get; set; }
        /// <summary>
        /// Non-generic, so any item type can be bound.
        /// </summary>
        public IEnumerable Features { get; set; }
        public bool IsFeatured { get; set; }
        public Brush Brush { get; set; }
    }
}
