// Stand-in for the Welririx platform: the small LINQ and string extensions the module uses.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Welririx.Core.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>The items and, depth first, every item below them.</summary>
        public static IEnumerable<T> Descendants<T>(this IEnumerable<T> items, Func<T, System.Collections.IEnumerable> children)
        {
            foreach (T item in items)
            {
                yield return item;
                System.Collections.IEnumerable below = children(item);
                if (below != null)
                    foreach (T d in below.Cast<T>().Descendants(children)) yield return d;
            }
        }

        public static void ExecuteForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items.ToList()) action(item);
        }

        public static bool IsNullOrWhitespace(this string s) { return string.IsNullOrWhiteSpace(s); }
    }
}
