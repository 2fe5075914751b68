/*
 * Runs a callback again and again on the thread pool: first after dueTime milliseconds, then every
 * period milliseconds. The class is itself the CancellationTokenSource, so calling Cancel or
 * Dispose stops the loop.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace IxriNor.Models.LocalResource
{
    public sealed class TimerClass : CancellationTokenSource
    {
        public bool IsDisposed { get; private set; }
        public TimerClass(Action<object> callback, object state, int dueTime, int period)
        {
            // If cancelled before dueTime passes, the delay ends as cancelled, and
            // OnlyOnRanToCompletion keeps the loop from ever starting.
            Task.Delay(dueTime, Token).ContinueWith(async (t, s) =>
            {
                var tuple = (Tuple<Action<object>, object>)s;
                while (!IsCancellationRequested)
                {
                    // Each call is started with Task.Run and not awaited, so a callback that runs
                    // longer than period can overlap the next one.
                    Task.Run(() => tuple.Item1(tuple.Item2));
                    await Task.Delay(period);
                }
            },
            Tuple.Create(callback, state),
            CancellationToken.None,
            TaskContinuationOptions.OnlyOnRanToCompletion | TaskContinuationOptions.ExecuteSynchronously,
            TaskScheduler.Default);
        }

        protected override void Dispose(bool disposing)
        {
            IsDisposed = true;
            if (disposing)
            {
                Cancel();
            }
            base.Dispose(disposing);
        }
    }
}
