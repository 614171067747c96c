/*
 * Marks a property whose non-empty string value creates a prompt variable named Name, of type
 * Standard unless set, optionally gated by the bool property named in IsEnabledPropertyName.
 */
using System;

namespace GalriTia.GrfX.Framework.Composition
{
  [AttributeUsage(AttributeTargets.Property)]
  public class PromptVariablePropertyAttribute : Attribute
  {
    public PromptVariablePropertyAttribute(string name)
    {
      Name = name;
      Type = PromptVariableType.Standard;
    }

    public string Name { get; private set; }

    public string IsEnabledPropertyName { get; set; }

    public PromptVariableType Type { get; set; }

    public Type FileDialogType { get; set; }
  }
}
