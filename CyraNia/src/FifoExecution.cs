/*
 * Runs queued callbacks one at a time on the thread pool, in the order they were queued.
 * QueueUserWorkItem captures the caller's ExecutionContext into a WorkItem, enqueues it under a
 * lock, and starts a drain loop only if none is queued or running. ProcessQueuedItems dequeues and
 * runs items until the queue is empty, then clears the flag in that same lock. So a new item is
 * either picked up by the running loop or starts a fresh one.
 */
using System.Collections.Generic;
using System.Threading;

namespace CyraNia
{
    internal class WorkItem
    {
        /// <summary>
        /// Static, so one delegate serves every item; the item itself travels as the state
        /// argument, so no closure is created for each run.
        /// </summary>
        private static ContextCallback _contextCallback = (s) =>
        {
            var item = (WorkItem)s;
            item.Callback(item.State);
        };

        public WaitCallback Callback;
        public ExecutionContext Context;
        public object State;

        public void Execute()
        {
            // Capture returns null when context flow is suppressed, and then the callback runs
            // directly on the pool thread's own context.
            if (Context != null)
                ExecutionContext.Run(Context, _contextCallback, this);
            else Callback(State);
        }
    }

    public class FifoExecution
    {
        private Queue<WorkItem> _workItems = new Queue<WorkItem>();
        private bool _delegateQueuedOrRunning = false;

        public void QueueUserWorkItem(WaitCallback callback, object state)
        {
            var item = new WorkItem { Callback = callback, State = state, Context = ExecutionContext.Capture() };
            lock (_workItems)
            {
                _workItems.Enqueue(item);
                if (!_delegateQueuedOrRunning)
                {
                    _delegateQueuedOrRunning = true;
                    // The unsafe variant is enough here because Execute restores each item's
                    // captured context itself.
                    ThreadPool.UnsafeQueueUserWorkItem(ProcessQueuedItems, null);
                }
            }
        }

        private void ProcessQueuedItems(object ignored)
        {
            while (true)
            {
                WorkItem item;
                lock (_workItems)
                {
                    if (_workItems.Count == 0)
                    {
                        // Cleared inside the lock, so an enqueuer holding the lock either sees the
                        // flag still set with its item picked up by this loop, or sees it cleared
                        // and starts a new loop.
                        _delegateQueuedOrRunning = false;
                        break;
                    }
                    item = _workItems.Dequeue();
                }
                // work snaffled from the queue, and now locked out of the queue, so let's do it.
                try
                {
                    item.Execute();
                }
                catch
                {
                    // A throwing item would end this loop with the flag still set, stranding the
                    // rest; queuing a new drain first keeps later items running before the
                    // exception propagates.
                    ThreadPool.UnsafeQueueUserWorkItem(ProcessQueuedItems, null);
                    throw;
                }
            }
        }

    }
}
