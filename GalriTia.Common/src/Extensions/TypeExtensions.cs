/*
 * Reflection helpers that walk a type's base-class chain to match open generic definitions. They
 * either test whether a type derives from or implements one, or return the matching closed base
 * type.
 */
using System;
using System.Linq;

namespace GalriTia.Common.Extensions
{
  public static class TypeExtensions
  {
    public static bool IsSubclassOfRawGeneric (this Type toCheck, Type generic)
    {
      if (generic == null)
        throw new ArgumentNullException ("generic");
      // The loop also stops when toCheck equals generic, so a type compared with itself returns
      // false.
      while (toCheck != null && toCheck != typeof (object) && toCheck != generic)
      {
        var cur = toCheck.IsGenericType ? toCheck.GetGenericTypeDefinition() : toCheck;
        if (generic == cur)
          return true;

        if (generic.IsInterface && cur != null)
        {
          if (cur.GetInterfaces().Any (i => i.IsGenericType && i.GetGenericTypeDefinition() == generic))
            return true;
        }

        toCheck = toCheck.BaseType;
      }
      return false;
    }

    public static Type GetBaseTypeOfType<T> (this Type type)
    {
      return GetBaseTypeOfType (type, typeof (T).IsGenericType ? typeof (T).GetGenericTypeDefinition() : typeof (T));
    }

    public static Type GetBaseTypeOfType (this Type type, Type baseType)
    {
      while (type != null)
      {
        // Only base types are tested, never the starting type: List<int> searched for List<>
        // yields null.
        if (type.BaseType != null && type.BaseType.IsGenericType && type.BaseType.GetGenericTypeDefinition() == baseType)
          return type.BaseType;
        type = type.BaseType;
      }
      return null;
    }
  }
}
