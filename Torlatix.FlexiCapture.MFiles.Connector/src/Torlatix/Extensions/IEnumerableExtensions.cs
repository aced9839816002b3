/*
 * Appends one or more single items to a sequence lazily, so [a, b].Concat(c, d) yields a, b, c, d.
 */
using System.Collections.Generic;
using System.Linq;

namespace Torlatix.Extensions
{
    internal static class IEnumerableExtensions
    {
        public static IEnumerable<TSource> Concat<TSource>(this IEnumerable<TSource> first, TSource second, params TSource[] addition)
        {
            return first.Concat(new[] { second }).Concat(addition);
        }
    }
}
