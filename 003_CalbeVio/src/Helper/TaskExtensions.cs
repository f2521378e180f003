/*
 * Runs a task without awaiting it at the call site while still observing its exceptions.
 */
using NLog;
using System;
using System.Threading.Tasks;

namespace CalbeVio.Helper
{
    public static class TaskExtensions
    {
        public static async void SafeFireAndForget(this Task task, bool returnToCallingContext, Action<Exception> onException = null)
        {
            try
            {
                await task.ConfigureAwait(returnToCallingContext);
            }
            catch (Exception ex) when (onException != null)
            {
                // Reached only when a handler is given; otherwise the filter fails and the
                // exception leaves this async void method.
                onException(ex);
            }
        }
    }
}
