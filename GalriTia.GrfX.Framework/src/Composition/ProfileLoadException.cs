/*
 * Wraps a failure while loading a profile file, keeping the file name and the underlying cause.
 */
using System;

namespace GalriTia.GrfX.Framework.Composition
{
    public class ProfileLoadException : Exception
    {
        public string FileName
        {
            get; set;
        }
        public ProfileLoadException(string fileName, Exception innerException)
            : base(string.Format("Error while loading profile file \"{0}\".", fileName), innerException)
        {
            FileName = fileName;
        }
    }
}
