using System;
using System.Collections;

namespace GalriTia.Common.CommandLine.Attributes
{
  /// <summary>
  /// Marks the property that collects the arguments which belong to no option. It is given a new
  /// concreteType (an IList) holding them, and stays null when there are none.
  /// </summary>
  [AttributeUsage( AttributeTargets.Property, AllowMultiple = false )]
  public class ValueListAttribute : Attribute
  {
    public ValueListAttribute( Type concreteType )
    {
      ConcreteType = concreteType;
    }

    public Type ConcreteType { get; private set; }

    internal IList CreateList()
    {
      return (IList)Activator.CreateInstance( ConcreteType );
    }
  }
}
