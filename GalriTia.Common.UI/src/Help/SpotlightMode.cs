using System.Windows;

namespace GalriTia.Common.UI.Help
{
    /// <summary>
    /// Shape of the spotlight outline: an ellipse, a plain rectangle or a rounded rectangle;
    /// MultiLine (for controls of several parts, such as drop-down buttons) is drawn as a rectangle.
    /// </summary>
    public enum SpotlightMode
    {
        Ellipse,
        Rectangle,
        RoundedRectangle,
        MultiLine
    }
}
