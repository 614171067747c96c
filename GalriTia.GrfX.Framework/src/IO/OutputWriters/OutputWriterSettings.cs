/*
 * Abstract base, derived from PropertyObject, for the settings objects passed to output writers.
 */
using System.Drawing.Imaging;
using System.Xml.Serialization;
using GalriTia.Common.Base;
using GalriTia.Common.Extensions;

namespace GalriTia.GrfX.Framework.IO.OutputWriters
{
    public abstract class OutputWriterSettings : PropertyObject
    {
        protected OutputWriterSettings()
        {
        }
    }
}
