using System;
using System.Threading;
using CALLEMEX.JalviRen.Engine;
using Xunit;

namespace JalviRen.Tests.Engine
{
    /// <summary>
    /// Online tasks as ActionRunner and ErrorHandler hand them to the manager: an action that
    /// throws is a failed attempt, retried until the task's attempts are spent.
    /// </summary>
    public class OnlineTaskManagerTests
    {
        /// <summary>
        /// Adds a task whose action fails the given number of times, and waits for its outcome.
        /// </summary>
        private static void Run(int attempts, int failures, out int calls, out int successes, out int fails)
        {
            int callCount = 0, successCount = 0, failCount = 0;
            ManualResetEvent finished = new ManualResetEvent(false);
            object state = new object();

            OnlineTask task = new OnlineTask(delegate(object o, OnlineTaskArgs ev)
            {
                Assert.Same(state, ev.State);
                if (Interlocked.Increment(ref callCount) <= failures)
                    throw new System.Net.WebException("offline");
            }, attempts);
            task.Success += delegate(object o, OnlineTaskArgs ev) { Interlocked.Increment(ref successCount); finished.Set(); };
            task.Fail += delegate(object o, OnlineTaskArgs ev) { Interlocked.Increment(ref failCount); finished.Set(); };

            OnlineTaskManager.Init();
            OnlineTaskManager.Add(task, state);

            Assert.True(finished.WaitOne(TimeSpan.FromSeconds(10)), "the task neither succeeded nor failed");
            // Nothing more may follow the outcome.
            Thread.Sleep(200);
            calls = callCount;
            successes = successCount;
            fails = failCount;
        }

        [Fact]
        public void FailingTaskIsTriedAsOftenAsItsAttemptsThenFailsOnce()
        {
            int calls, successes, fails;
            Run(5, int.MaxValue, out calls, out successes, out fails);

            Assert.Equal(5, calls);
            Assert.Equal(0, successes);
            Assert.Equal(1, fails);
        }

        [Fact]
        public void TaskThatSucceedsOnItsLastAttemptRaisesSuccessOnly()
        {
            int calls, successes, fails;
            Run(3, 2, out calls, out successes, out fails);

            Assert.Equal(3, calls);
            Assert.Equal(1, successes);
            Assert.Equal(0, fails);
        }
    }
}
