using System;

namespace GalriTia.GrfX.Framework.Helpers.Extensions
{
    public static class FloatExtensions
    {
        /// <summary>
        /// Rounds up to the next whole number: 10.2 gives 11.
        /// </summary>
        public static int CastToIntAndCeil(this float value)
        {
            return (int)Math.Ceiling(value);
        }
    }
}
