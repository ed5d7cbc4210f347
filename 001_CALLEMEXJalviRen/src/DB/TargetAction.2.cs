using CALLEMEX.JalviRen.Actions;

namespace CALLEMEX.JalviRen.DB
{
    /// <summary>
    /// The action that this row configures, built through ActionLibrary.
    /// </summary>
    public partial class TargetAction
    {
        #region ACTION LOGIC

        /// <summary>
        /// Each read builds a new IAction from ActionID and initializes it with this object as its
        /// settings manager. Nothing is cached, so two reads give two instances. Only ActionID is
        /// used, so the Action row need not be loaded.
        /// </summary>
        public IAction ActionLogic
        {
            get
            {
                IAction action = ActionLibrary.Create(ActionID);
                action.Initialize(this);
                return action;
            }
        }

        #endregion
    }
}
