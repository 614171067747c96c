using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace GalriTia.Common.Extensions
{
    public static class AssemblyExtensions
    {
        /// <summary>
        /// The types of the assembly that could be loaded; types whose dependencies are missing are
        /// left out instead of failing the whole call.
        /// </summary>
        public static IEnumerable<Type> GetLoadableTypes(this Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null);
            }
        }
    }
}
