/*
 * Sends a page over SNPP whenever an event reaches this action, using a server, pager numbers,
 * subject and message kept as XML by the settings manager. Initialize must run first: it stores
 * the manager and loads any saved settings into the fields. HandleEvent flattens line breaks in
 * the message and expands event details through EventInfo.ToString before calling SNPP.Send.
 * CreateConfigurationForm pre-fills a PagerConfigForm, and its closed handler copies the edited
 * values back and rewrites the whole settings document.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using CALLEMEX.JalviRen.IO;

namespace CALLEMEX.JalviRen.Actions
{
    /// <summary>
    /// Represents an <see cref="IAction"/> that sends a page.
    /// </summary>
    public class PagerAction
        : IAction
    {
        #region [ Members ]

        // Fields
        private ISettingsManager m_settingsManager;
        /// <summary>
        /// The host and port are kept apart and joined again as an snpp URI whenever they are saved
        /// or shown in the form.
        /// </summary>
        private string m_snppHost;
        private int m_snppPort;
        /// <summary>
        /// Replaced by a new list from the form after an OK close, so this list is never shared
        /// with the form's list box.
        /// </summary>
        private List<string> m_pagerNumbers = new List<string>();
        private string m_subject;
        private string m_message;
        /// <summary>
        /// Set only once settings have been loaded or saved, and it decides whether the
        /// configuration form is pre-filled.
        /// </summary>
        private bool m_initialized;

        // Static Fields
        private static Bitmap s_icon;

        #endregion

        #region [ Properties ]

        /// <summary>
        /// Gets the name of the <see cref="PagerAction"/>.
        /// </summary>
        string IAction.Name
        {
            get
            {
                return "Pager";
            }
        }

        #endregion

        #region [ Methods ]

        /// <summary>
        /// Initializes the <see cref="PagerAction"/>.
        /// </summary>
        /// <param name="settingsManager"><see cref="ISettingsManager"/> used to load and save the settings of the pager action.</param>
        /// <exception cref="ArgumentNullException"><paramref name="settingsManager"/> is null.</exception>
        public void Initialize(ISettingsManager settingsManager)
        {
            if (settingsManager == null)
                throw new ArgumentNullException("settingsManager");

            // Stored before the null-settings check so that a later SaveSettings can write through
            // it even when nothing was loaded.
            m_settingsManager = settingsManager;

            XmlDocument settings = settingsManager.Settings;

            if (settings != null)
            {
                LoadSettings(settings);
                // When the manager has no settings yet, this stays false and the fields keep their
                // defaults.
                m_initialized = true;
            }
        }

        private void LoadSettings(XmlDocument settings)
        {
            // A missing node leaves the current field value unchanged, and the same holds for
            // subject and message.
            XmlText snppServerNode = (XmlText)settings.SelectSingleNode("//PagerSettings/SNPPServer/text()");
            if (snppServerNode != null)
            {
                Uri snppServer = new Uri(snppServerNode.Value);
                m_snppHost = snppServer.Host;
                m_snppPort = snppServer.Port;
            }

            // Cleared first so that a repeated load does not add the same numbers twice.
            m_pagerNumbers.Clear();
            foreach (XmlText pagerNumberNode in settings.SelectNodes("//PagerSettings/PagerNumber/text()"))
            {
                m_pagerNumbers.Add(pagerNumberNode.Value);
            }

            XmlText subjectNode = (XmlText)settings.SelectSingleNode("//PagerSettings/Subject/text()");
            if (subjectNode != null)
            {
                m_subject = subjectNode.Value;
            }

            XmlText messageNode = (XmlText)settings.SelectSingleNode("//PagerSettings/Message/text()");
            if (messageNode != null)
            {
                m_message = messageNode.Value;
            }
        }

        /// <summary>
        /// Builds a new document in the same layout LoadSettings reads and replaces the manager's
        /// settings as a whole.
        /// </summary>
        private void SaveSettings()
        {
            XmlDocument settings = new XmlDocument();

            settings.AppendChild(settings.CreateElement("PagerSettings"));

            string snppServer = string.Format("snpp://{0}:{1}", m_snppHost, m_snppPort);
            XmlElement snppServerNode = settings.CreateElement("SNPPServer");
            settings.DocumentElement.AppendChild(snppServerNode);
            snppServerNode.AppendChild(settings.CreateTextNode(snppServer));

            foreach (string pagerNumber in m_pagerNumbers)
            {
                XmlElement pagerNumberNode = settings.CreateElement("PagerNumber");
                settings.DocumentElement.AppendChild(pagerNumberNode);
                pagerNumberNode.AppendChild(settings.CreateTextNode(pagerNumber));
            }

            XmlElement subjectNode = settings.CreateElement("Subject");
            settings.DocumentElement.AppendChild(subjectNode);
            subjectNode.AppendChild(settings.CreateTextNode(m_subject));

            XmlElement messageNode = settings.CreateElement("Message");
            settings.DocumentElement.AppendChild(messageNode);
            messageNode.AppendChild(settings.CreateTextNode(m_message));

            m_settingsManager.Settings = settings;
        }

        /// <summary>
        /// Cleans up any resources being used by the <see cref="PagerAction"/>.
        /// </summary>
        public void Cleanup()
        {

        }

        void IAction.HandleEvent(EventInfo info)
        {
            // A message that was never set is sent as empty text.
            string message = m_message ?? string.Empty;

            // Breaks next to a space are folded first, so " \r\n" becomes " \n" and then one
            // space, while "a\r\nb" ends as "a  b" with two spaces.
            message = message.Replace(" \r", " ");
            message = message.Replace(" \n", " ");
            message = message.Replace("\r ", " ");
            message = message.Replace("\n ", " ");
            message = message.Replace("\n", " ");
            message = message.Replace("\r", " ");

            // An empty subject is passed as null so that no subject is expanded; both texts are
            // expanded through info.ToString.
            SNPP.Send(
                m_snppHost,
                m_snppPort,
                m_pagerNumbers,
                info.ToString(message),
                string.IsNullOrEmpty(m_subject) ? null : info.ToString(m_subject),
                null);
        }

        Form IAction.CreateConfigurationForm()
        {
            PagerConfigForm pagerConfig = new PagerConfigForm();

            if (m_initialized)
            {
                // The form is pre-filled only after settings exist; otherwise it opens with its
                // own defaults, such as port 444.
                pagerConfig.SnppServer = new Uri(string.Format("snpp://{0}:{1}", m_snppHost, m_snppPort));
                pagerConfig.PagerNumbers = m_pagerNumbers;
                pagerConfig.Subject = m_subject;
                pagerConfig.Message = m_message;
            }

            // Nothing is saved here; values are taken over only when the form closes.
            pagerConfig.FormClosed += new FormClosedEventHandler(pagerConfig_FormClosed);

            return pagerConfig;
        }

        private void pagerConfig_FormClosed(object sender, FormClosedEventArgs e)
        {
            PagerConfigForm pagerConfig = (PagerConfigForm)sender;

            if (pagerConfig.DialogResult == DialogResult.OK)
            {
                // Only a Save that sets OK, followed by a close by the user or the owner, updates
                // and saves the settings.
                if (e.CloseReason == CloseReason.FormOwnerClosing || e.CloseReason == CloseReason.UserClosing)
                {
                    m_snppHost = pagerConfig.SnppServer.Host;
                    m_snppPort = pagerConfig.SnppServer.Port;
                    // The form's getter builds a new list from the list box items.
                    m_pagerNumbers = pagerConfig.PagerNumbers;
                    m_subject = pagerConfig.Subject;
                    m_message = pagerConfig.Message;
                    SaveSettings();
                    m_initialized = true;
                }
            }
        }

        Image IAction.Icon
        {
            get
            {
                // Built on first use and cached in a static field, so every instance shares one
                // bitmap.
                if (s_icon == null)
                    s_icon = Properties.Resources.Pager.ToBitmap();

                return s_icon;
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the <see cref="PagerAction"/> requires the network.
        /// </summary>
        public bool RequiresNetwork
        {
            get
            {
                return true;
            }
        }
        #endregion
    }
}
