using System;

namespace GalriTia.GrfX.Framework.Composition
{
    /// <summary>
    /// Marks layer properties whose change makes the layer's image effects run again.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class InvalidatesImageFXAttribute : Attribute
    {
    }
}
