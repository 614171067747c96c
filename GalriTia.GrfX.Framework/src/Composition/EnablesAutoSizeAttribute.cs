/*
 * Marker attribute for properties; it carries no data.
 */
using System;

namespace GalriTia.GrfX.Framework.Composition
{
    [AttributeUsage(AttributeTargets.Property)]
    public class EnablesAutoSizeAttribute : Attribute
    {
        public EnablesAutoSizeAttribute()
        {
        }
    }
}
