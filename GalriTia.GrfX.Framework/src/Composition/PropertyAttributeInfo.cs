/*
 * Plain internal holder pairing a property name with a list of attribute objects.
 */
using System.Collections.Generic;

namespace GalriTia.GrfX.Framework.Composition
{
    internal class PropertyAttributeInfo
    {
        internal string PropertyName { get; set; }
        internal List<object> Attributes { get; set; }
    }
}
