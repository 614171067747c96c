/*
 * Marker attribute, allowed only on properties, carrying no data of its own.
 */
using System;

namespace GalriTia.GrfX.Framework.Composition
{
    [AttributeUsage(AttributeTargets.Property)]
    public class InvalidatesSizeAttribute : Attribute
    {
    }
}
