/*
 * Named template with an icon and an XmlDocument; CreateLayer returns a Layer, and how it is built
 * is left to implementers.
 */
namespace GalriTia.GrfX.Framework.PlugIns.Interfaces
{
    using System.Windows.Media;
    using System.Xml;

    using GalriTia.GrfX.Framework.Composition;
    using GalriTia.GrfX.Framework.Expressions;

    public interface ILayerTemplate
    {
        string Name { get; }

        ImageSource Icon { get; }

        XmlDocument XmlTemplate { get; }

        Layer CreateLayer();
    }
}
