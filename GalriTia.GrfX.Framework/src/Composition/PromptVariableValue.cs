/*
 * One named prompt variable with its entered Value, which defaults to empty. Only Name and Value
 * are written to XML, so after loading, Type and Metadata keep their defaults until
 * SetAttributeMetadata copies them from a PromptVariablePropertyAttribute.
 */
using System.Xml.Serialization;
using GalriTia.Common.Base;

namespace GalriTia.GrfX.Framework.Composition
{
  [XmlRootAttribute("PromptVariableValue")]
  public class PromptVariableValue : PropertyObject
  {
    public PromptVariableValue()
    {
      InitializeProperty("Value", string.Empty);
    }

    internal PromptVariableValue(PromptVariablePropertyAttribute propertyAttribute)
      : this()
    {
      SetAttributeMetadata(propertyAttribute);
    }

    [XmlElement("Name")]
    public string Name { get; set; }

    [XmlElement("Value")]
    public string Value
    {
      get { return GetProperty<string>("Value"); }
      set { SetProperty(value, "Value"); }
    }

    [XmlIgnore]
    public PromptVariableType Type { get; set; }

    [XmlIgnore]
    public PromptVariablePropertyAttribute Metadata { get; private set; }

    internal void SetAttributeMetadata(PromptVariablePropertyAttribute attribute)
    {
      // A null attribute leaves Name, Type and Metadata untouched.
      if (attribute == null)
      {
        return;
      }

      Name = attribute.Name;
      Type = attribute.Type;
      Metadata = attribute;
    }
  }
}
