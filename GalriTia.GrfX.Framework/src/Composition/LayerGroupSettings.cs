/*
 * Holds a layer group's position as one stored Point, default (10, 10), and exposes its X and Y
 * separately as the HorizontalOffset and VerticalOffset XML attributes, because the Point itself
 * is left out of XML serialization.
 */
using System.Drawing;
using System.Xml.Serialization;
using GalriTia.Common.Base;
using GalriTia.Common.Extensions;
using GalriTia.GrfX.Framework.Composition.Interfaces;

namespace GalriTia.GrfX.Framework.Composition
{
  [XmlTypeAttribute("LayerGroupSettings")]
  public abstract class LayerGroupSettings : PropertyObject
  {
    public LayerGroupSettings()
    {
      InitializeProperty("Offset", new Point(10, 10));
    }

    [XmlIgnore]
    public Point Offset
    {
      get { return GetProperty<Point>("Offset"); }
      set { SetProperty("Offset", value); }
    }

    [XmlAttribute("HorizontalOffset")]
    public int OffsetX
    {
      get { return Offset.X; }
      set
      {
        // Point is a value type, so the stored point is replaced by a new one that keeps the
        // current Y.
        SetProperty("Offset", new Point(value, Offset.Y));
        OnNotifyPropertyChanged("OffsetX");
      }
    }

    [XmlAttribute("VerticalOffset")]
    public int OffsetY
    {
      get { return Offset.Y; }
      set
      {
        SetProperty("Offset", new Point(Offset.X, value));
        OnNotifyPropertyChanged("OffsetY");
      }
    }
  }
}
