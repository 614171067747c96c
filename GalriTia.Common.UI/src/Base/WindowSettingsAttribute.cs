using System;

namespace GalriTia.Common.UI.Base
{
    /// <summary>
    /// Marks a WindowBase whose position and size are kept between runs, under the given id.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class WindowSettingsAttribute : Attribute
    {
        public string Id { get; set; }
    }
}
