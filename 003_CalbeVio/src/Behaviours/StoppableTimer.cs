/*
 * Runs a callback once after a delay, and Stop cancels every Start made before it. Start captures
 * the current CancellationTokenSource in a one-shot Device.StartTimer callback. Stop atomically
 * swaps in a fresh source and cancels the old one, so later Starts are unaffected.
 */
using System;
using System.Threading;
using Xamarin.Forms;

namespace CalbeVio.Behaviours
{
    public class StoppableTimer
    {
        private readonly TimeSpan timespan;
        private readonly Action callback;
        private CancellationTokenSource cancellation;

        public StoppableTimer(TimeSpan timespan, Action callback)
        {
            this.timespan = timespan;
            this.callback = callback;
            this.cancellation = new CancellationTokenSource();
        }

        public void Start()
        {
            var cts = cancellation;
            Device.StartTimer(timespan,
                () =>
                {
                    if (cts.IsCancellationRequested)
                    {
                        return false;
                    }
                    callback.Invoke();
                    return false;
                });
        }

        public void Stop()
        {
            var cts = Interlocked.Exchange(ref this.cancellation, new CancellationTokenSource());
            cts.Cancel();
        }

        public void Dispose()
        {
        }

    }
}
