// Part of the phone stand-in: the phone's main thread. Everything the app does runs here, one
// piece at a time; async-void operations are counted so a command can wait until the app is idle.
using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace IxriNor.Handset
{
    public class MainLoop : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        int operations;
        ExceptionDispatchInfo crash;

        public Thread Thread { get; } = Thread.CurrentThread;

        /// <summary>
        /// Runs after each piece of work, so the phone can follow the page on screen.
        /// </summary>
        public Action AfterEach { get; set; }

        public override void Post(SendOrPostCallback callback, object state) => queue.Add(() => callback(state));

        public override void Send(SendOrPostCallback callback, object state)
        {
            if (Thread.CurrentThread == Thread)
            {
                callback(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                Post(s => { try { callback(s); } finally { done.Set(); } }, state);
                done.Wait();
            }
        }

        public override void OperationStarted() => Interlocked.Increment(ref operations);

        public override void OperationCompleted() => Interlocked.Decrement(ref operations);

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>
        /// Runs one piece of work on this thread; an exception the app leaves unhandled ends the
        /// loop, as it would close the app.
        /// </summary>
        public void Run(Action work)
        {
            var previous = Current;
            SetSynchronizationContext(this);
            try
            {
                work();
                AfterEach?.Invoke();
            }
            catch (Exception e)
            {
                crash = crash ?? ExceptionDispatchInfo.Capture(e);
            }
            finally
            {
                SetSynchronizationContext(previous);
            }
        }

        /// <summary>
        /// Runs posted work until nothing is queued and no async operation is running, or until the
        /// app waits on the user, or the limit has passed.
        /// </summary>
        public void RunUntilIdle(Func<bool> waitsOnUser, TimeSpan limit)
        {
            var end = DateTime.UtcNow + limit;
            while (crash == null)
            {
                if (queue.TryTake(out var work))
                {
                    Run(work);
                    continue;
                }
                if (Volatile.Read(ref operations) <= 0 || waitsOnUser() || DateTime.UtcNow > end)
                    break;
                if (queue.TryTake(out work, 20))
                    Run(work);
            }
            crash?.Throw();
        }

        /// <summary>
        /// Runs posted work for the given time, as the phone does while the user waits.
        /// </summary>
        public void RunFor(TimeSpan time)
        {
            var end = DateTime.UtcNow + time;
            TimeSpan left;
            while (crash == null && (left = end - DateTime.UtcNow) > TimeSpan.Zero)
            {
                if (queue.TryTake(out var work, left))
                    Run(work);
            }
            crash?.Throw();
        }
    }
}
