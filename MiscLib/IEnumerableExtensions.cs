/*
 * Adds a ForEach extension that runs an action on each item of a sequence, in enumeration order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MiscLib
{
    public static class IEnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
            }
        }
    }
}
