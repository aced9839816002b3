/*
 * String helpers for adding a trailing slash, ordinal case-insensitive comparison, and splitting
 * that drops empty parts.
 */
using System;

namespace Torlatix.Extensions
{
    internal static class StringExtensions
    {
        public static string AddTrailingSlash(this string source)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // Collapses any trailing slashes to one, so "a//" gives "a/" and "" gives "/".
            return source.TrimEnd('/') + '/';
        }

        public static bool EqualsNoCase(this string source, string value)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            // A null value compares as false.
            return source.Equals(value, StringComparison.OrdinalIgnoreCase);
        }

        public static string[] SplitWithRemoveEmpty(this string source, char separator)
        {
            // Splitting "a,,b" on ',' gives ["a", "b"].
            return source.Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
