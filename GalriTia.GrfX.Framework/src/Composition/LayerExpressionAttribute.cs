/*
 * Defines a property attribute that carries one Type, set by its constructor and read through
 * Type.
 */
using System;

namespace GalriTia.GrfX.Framework.Composition
{
    /// <summary>
    /// Only properties can carry it, and since AllowMultiple defaults to false, each property gets
    /// at most one.
    /// </summary>
    [AttributeUsage (AttributeTargets.Property)]
    public class LayerExpressionAttribute : Attribute {
        public Type Type { get; private set; }
        public LayerExpressionAttribute(Type type) {
            Type = type;
        }
    }
}
