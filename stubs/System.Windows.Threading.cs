// Stand-in for the phone's UI thread (System.Windows.Threading): what a BackgroundWorker hands back
// to the UI thread (progress, completion) waits in a queue until the host runs it on its own thread.
using System.Collections.Concurrent;
using System.Threading;

namespace System.Windows.Threading
{
    public class DispatcherSynchronizationContext : SynchronizationContext
    {
        private readonly BlockingCollection<Tuple<SendOrPostCallback, object>> _queue = new BlockingCollection<Tuple<SendOrPostCallback, object>>();
        private int _operations;

        public override void Post(SendOrPostCallback d, object state)
        {
            _queue.Add(Tuple.Create(d, state));
        }

        public override void OperationStarted()
        {
            Interlocked.Increment(ref _operations);
        }

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref _operations);
        }

        /// <summary>
        /// Host: runs what was handed back, while background work is going on or waiting to be
        /// run, until there is none or the condition holds.
        /// </summary>
        public void RunUntilIdle(Func<bool> until = null)
        {
            Tuple<SendOrPostCallback, object> item;
            while ((Volatile.Read(ref _operations) > 0 || _queue.Count > 0) && (until == null || !until()))
            {
                if (_queue.TryTake(out item, 20)) item.Item1(item.Item2);
            }
        }
    }
}
