using System;

namespace CALLEMEX.JalviRen.Engine
{
    /// <summary>
    /// Handed to an online task's action and to its Success and Fail handlers; carries the state
    /// that was given to OnlineTaskManager.Add with the task.
    /// </summary>
    internal class OnlineTaskArgs : EventArgs
    {
        private object m_state;

        public OnlineTaskArgs(object state)
        {
            m_state = state;
        }

        /// <summary>
        /// The state object passed to OnlineTaskManager.Add; may be null.
        /// </summary>
        public object State
        {
            get { return m_state; }
        }
    }
}
