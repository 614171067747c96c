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
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                types = ex.Types.Where(t => t != null).ToArray();
            }
            // Some runtimes list a type and fail only when it is set up (a member of a missing type).
            return types.Where(IsLoadable).ToList();
        }

        private static bool IsLoadable(Type type)
        {
            try
            {
                // Makes the runtime set up the type's fields and methods.
                typeof(object).IsAssignableFrom(type);
                type.GetMethods();
                return true;
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }
    }
}
