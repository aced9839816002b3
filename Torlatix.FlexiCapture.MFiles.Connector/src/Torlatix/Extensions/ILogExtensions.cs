/*
 * Writes a warning and returns true, or returns false if the logger throws, so a failing log never
 * breaks the caller.
 */
using Torlatix.Infrastructure.Logging;

namespace Torlatix.Extensions
{
    internal static class ILogExtensions
    {
        public static bool WriteWarningSafely(this ILog log, string message)
        {
            try
            {
                log.WriteWarning(message);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
