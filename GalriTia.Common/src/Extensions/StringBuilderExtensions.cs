using System.Text;

namespace GalriTia.Common.Extensions
{
    public static class StringBuilderExtensions
    {
        /// <summary>
        /// The clear.
        /// </summary>
        /// <param name="stringBuilder">
        /// The string builder.
        /// </param>
        public static void Clear(this StringBuilder stringBuilder)
        {
            // Length must drop to zero first, since setting Capacity below Length throws.
            stringBuilder.Length = 0;
            stringBuilder.Capacity = 0;
        }
    }
}
