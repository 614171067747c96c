using System.Windows;

namespace GalriTia.Common.UI.Help
{
    /// <summary>
    /// Shape of the spotlight outline: an ellipse, a plain rectangle or a rounded rectangle.
    /// </summary>
    public enum SpotlightMode
    {
        Ellipse,
        Rectangle,
        RoundedRectangle
    }
}
