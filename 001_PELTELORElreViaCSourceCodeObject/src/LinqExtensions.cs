/*
 * Adds Each, which runs an action on every element of a sequence, in enumeration order.
 */
using System;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
    static class LinqExtensions
    {
        public static void Each<T>(this IEnumerable<T> enumerable, Action<T> action)
        {
            foreach (var element in enumerable)
            {
                action(element);
            }
        }
    }
}
