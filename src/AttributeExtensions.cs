/*
 * Returns a type's custom attributes of type T, optionally including inherited ones, as a typed
 * sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal static class AttributeExtensions
{
    public static IEnumerable<T> GetAttributes<T>(this Type type, bool inherit) where T : Attribute
    {
        return type.GetCustomAttributes(typeof(T), inherit).Cast<T>();
    }
}
