/*
 * Action that runs an export whenever an event arrives, but only when an analytics project ID
 * greater than zero is configured. It has no settings and no configuration form.
 */
using System.Windows.Forms;
using CALLEMEX.JalviRen.Engine;
using System.Drawing;
using CALLEMEX.JalviRen.Data;

namespace CALLEMEX.JalviRen.Actions
{
    public class SyncAction : IAction
    {
        private const string ACTION_NAME = "Sync/Export";

        public SyncAction()
        {
        }

        #region IAction Members

        public string Name
        {
            get { return ACTION_NAME; }
        }

        public void Initialize(ISettingsManager settingsManager)
        { 

        }

        public void HandleEvent(EventInfo info)
        {
            // The event's contents and state are ignored, and a project ID of zero or less makes
            // the event a no-op.
            if (AppSettings.AnalyticsProjectID > 0)
            {
                ScheduledSync.Export(true);
            }
        }

        public void Cleanup()
        {
        }

        public Form CreateConfigurationForm()
        {
            return null;
        }

        #endregion

        #region IAction Members

        public System.Drawing.Image Icon
        {
            get { return Properties.Resources.Refresh; }
        }

        #region IAction Members


        public bool RequiresNetwork
        {
            get { return false; }
        }

        #endregion
        #endregion
    }
}
