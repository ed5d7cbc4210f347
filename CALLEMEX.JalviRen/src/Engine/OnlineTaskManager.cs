using System;
using System.Collections.Generic;
using System.Threading;

namespace CALLEMEX.JalviRen.Engine
{
    /// <summary>
    /// Runs online tasks one at a time, in the order they were added, on a background thread. A
    /// failed attempt that the task wants retried goes to the back of the queue, so the tasks
    /// behind it are not held up; a task that is finished is disposed when it is IDisposable.
    /// </summary>
    internal static class OnlineTaskManager
    {
        #region Fields

        private static Queue<KeyValuePair<OnlineTask, OnlineTaskArgs>> s_queue;
        private static Thread s_thread;

        #endregion

        #region Methods

        /// <summary>
        /// Starts the worker thread; tasks can be added from then on.
        /// </summary>
        internal static void Init()
        {
            s_queue = new Queue<KeyValuePair<OnlineTask, OnlineTaskArgs>>();
            s_thread = new Thread(ThreadProc);
            s_thread.Name = "OnlineTaskManager";
            s_thread.IsBackground = true;
            s_thread.Start(s_queue);
        }

        /// <summary>
        /// Queues the task; state reaches its action and handlers as OnlineTaskArgs.State.
        /// </summary>
        internal static void Add(OnlineTask task, object state)
        {
            Enqueue(s_queue, new KeyValuePair<OnlineTask, OnlineTaskArgs>(task, new OnlineTaskArgs(state)));
        }

        private static void Enqueue(Queue<KeyValuePair<OnlineTask, OnlineTaskArgs>> queue, KeyValuePair<OnlineTask, OnlineTaskArgs> item)
        {
            lock (queue)
            {
                queue.Enqueue(item);
                Monitor.Pulse(queue);
            }
        }

        /// <summary>
        /// Works on the queue it was started with, so a later Init leaves this thread waiting on
        /// the old, empty queue.
        /// </summary>
        private static void ThreadProc(object o)
        {
            Queue<KeyValuePair<OnlineTask, OnlineTaskArgs>> queue = (Queue<KeyValuePair<OnlineTask, OnlineTaskArgs>>)o;

            while (true)
            {
                KeyValuePair<OnlineTask, OnlineTaskArgs> item;
                lock (queue)
                {
                    while (queue.Count == 0)
                        Monitor.Wait(queue);
                    item = queue.Dequeue();
                }

                OnlineTask task = item.Key;
                bool retry = false;
                try
                {
                    bool succeeded = false;
                    try
                    {
                        task.Run(item.Value);
                        succeeded = true;
                    }
                    catch (Exception ex)
                    {
                        ErrorHandler.Handle(ex, false);
                        retry = task.FailedAttempt(item.Value);
                    }

                    // Raised outside the attempt, so a throwing Success handler is not taken for a
                    // failed attempt.
                    if (succeeded)
                        task.OnSuccess(item.Value);
                }
                catch (Exception ex)
                {
                    ErrorHandler.Handle(ex, false);
                }

                if (retry)
                {
                    Enqueue(queue, item);
                }
                else if (task is IDisposable)
                {
                    ((IDisposable)task).Dispose();
                }
            }
        }

        #endregion
    }
}
