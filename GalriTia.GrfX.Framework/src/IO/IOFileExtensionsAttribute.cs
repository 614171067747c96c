/*
 * Marks a reader or writer class with the file extensions it handles and whether it supports
 * metadata and transparency.
 */
using System;
using System.Collections.Generic;

namespace GalriTia.GrfX.Framework.IO
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class IOFileExtensionsAttribute : Attribute
    {
        public IOFileExtensionsAttribute(params string[] fileExtensions)
        {
            // Wrapped as read-only, so consumers cannot change the list through this property.
            FileExtensions = Array.AsReadOnly(fileExtensions);
        }

        public IEnumerable<string> FileExtensions { get; private set; }
        public bool SupportsMetadata { get; set; }
        public bool SupportsTransparency { get; set; }
    }
}
