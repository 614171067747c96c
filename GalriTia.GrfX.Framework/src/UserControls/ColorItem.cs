/*
 * Holds a color together with its display name; the constructor sets both, and both stay publicly
 * settable afterward.
 */
using System.Windows.Media;

namespace GalriTia.GrfX.Framework.UserControls
{
    public class ColorItem
    {
        public Color Color { get; set; }
        public string Name { get; set; }

        public ColorItem(Color color, string name)
        {
            Color = color;
            Name = name;
        }
    }
}
