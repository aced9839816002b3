/*
 * Blocks until a task completes without resuming on the captured context, and rethrows its
 * exception unwrapped rather than as an AggregateException.
 */
using System.Threading.Tasks;

namespace Torlatix.Extensions
{
    internal static class TaskExtensions
    {
        public static TResult AsSync<TResult>(this Task<TResult> task)
        {
            return task.ConfigureAwait(false).GetAwaiter().GetResult();
        }

        public static void AsSync(this Task task)
        {
            task.ConfigureAwait(false).GetAwaiter().GetResult();
        }
    }
}
