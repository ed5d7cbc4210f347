using System;

namespace CALLEMEX.JalviRen.Engine
{
    /// <summary>
    /// Work that needs the network, run by OnlineTaskManager. An attempt fails when the action
    /// throws; FailedAttempt then decides whether the manager tries again. Success is raised after
    /// the first attempt that returns, Fail once no attempt is left.
    /// </summary>
    internal class OnlineTask
    {
        #region Fields

        /// <summary>
        /// Called once per attempt with this task and the task's arguments.
        /// </summary>
        protected EventHandler<OnlineTaskArgs> action;
        /// <summary>
        /// Number of attempts that have failed so far.
        /// </summary>
        protected int curAttempt;
        /// <summary>
        /// Number of attempts the task gets before it fails.
        /// </summary>
        protected int attempts;

        #endregion

        #region Events

        public event EventHandler<OnlineTaskArgs> Success;
        public event EventHandler<OnlineTaskArgs> Fail;

        #endregion

        #region Constructors

        /// <summary>
        /// For derived tasks that set action and attempts themselves.
        /// </summary>
        protected OnlineTask()
        {
        }

        /// <summary>
        /// A task that gets a single attempt.
        /// </summary>
        public OnlineTask(EventHandler<OnlineTaskArgs> action)
            : this(action, 1)
        {
        }

        public OnlineTask(EventHandler<OnlineTaskArgs> action, int attempts)
        {
            this.action = action;
            this.curAttempt = 0;
            this.attempts = attempts;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs one attempt; an exception from the action is the attempt's failure.
        /// </summary>
        internal void Run(OnlineTaskArgs args)
        {
            action(this, args);
        }

        /// <summary>
        /// Counts a failed attempt and returns whether to try again; raises Fail when not.
        /// </summary>
        public virtual bool FailedAttempt(OnlineTaskArgs args)
        {
            curAttempt++;
            bool retry = curAttempt < attempts;
            if (!retry)
                OnFail(args);
            return retry;
        }

        protected internal void OnSuccess(OnlineTaskArgs args)
        {
            EventHandler<OnlineTaskArgs> handler = Success;
            if (handler != null)
                handler(this, args);
        }

        protected internal void OnFail(OnlineTaskArgs args)
        {
            EventHandler<OnlineTaskArgs> handler = Fail;
            if (handler != null)
                handler(this, args);
        }

        #endregion
    }
}
