/*
 * A four-sided float thickness whose Left, Top, Right and Bottom values are kept in the
 * PropertyObject store and serialized as XML attributes.
 */
using System.Xml.Serialization;
using GalriTia.Common.Base;

namespace GalriTia.GrfX.Framework.Composition
{
  [XmlTypeAttribute("Thickness")]
  public class Thickness : PropertyObject
  {
    [XmlAttribute("left")]
    public float Left
    {
      get { return GetProperty<float>("Left"); }
      set { SetProperty(value, "Left"); }
    }

    [XmlAttribute("Top")]
    public float Top
    {
      get { return GetProperty<float>("Top"); }
      set { SetProperty(value, "Top"); }
    }

    [XmlAttribute("Right")]
    public float Right
    {
      get { return GetProperty<float>("Right"); }
      set { SetProperty(value, "Right"); }
    }

    [XmlAttribute("Bottom")]
    public float Bottom
    {
      get { return GetProperty<float>("Bottom"); }
      set { SetProperty(value, "Bottom"); }
    }

    /// <summary>
    /// The parameterless constructor, which XmlSerializer requires, gives every side 10.
    /// </summary>
    public Thickness()
      : this(10f)
    {
    }

    /// <summary>
    /// Sets all four sides to one length, e.g. Thickness(4f) gives 4 on every side.
    /// </summary>
    public Thickness(float uniformLength)
    {
      InitializeProperty(() => Left, uniformLength);
      InitializeProperty(() => Top, uniformLength);
      InitializeProperty(() => Right, uniformLength);
      InitializeProperty(() => Bottom, uniformLength);
    }

    public Thickness(float left, float top, float right, float bottom)
    {
      InitializeProperty(() => Left, left);
      InitializeProperty(() => Top, top);
      InitializeProperty(() => Right, right);
      InitializeProperty(() => Bottom, bottom);
    }
  }
}
