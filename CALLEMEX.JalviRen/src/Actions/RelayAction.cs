/*
 * Drives a relay output from alarm events. Settings held in an XML document from the settings
 * manager choose a port name, an output number, and which relay input to apply when an event's
 * state is true and when it is false. Initialize must run first, because it stores the manager and
 * loads the fields that HandleEvent and CreateConfigurationForm read. The configuration form is
 * filled from those fields. When it closes with OK, its values are copied back and written by
 * SaveSettings under the same element names LoadSettings reads, so a saved configuration is read
 * back on the next Initialize.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using CALLEMEX.JalviRen.IO;
using System.Data.SqlServerCe;
using System.Drawing;

namespace CALLEMEX.JalviRen.Actions
{
    public class RelayAction : IAction
    {
        #region Fields

        /// <summary>
        /// Set by Initialize. SaveSettings writes through it, so it must be set before any
        /// configuration form is saved.
        /// </summary>
        ISettingsManager m_settingsManager;

        String m_portName;
        int m_output;

        Relay.Input m_onInput;
        Relay.Input m_offInput;

        #endregion

        #region Properties

        public string Name
        {
            get { return "Relay"; }
        }

        #endregion

        #region Methods

        public void Initialize(ISettingsManager settingsManager)
        {
            m_settingsManager = settingsManager;

            LoadSettings();
        }

        /// <summary>
        /// Each setting is read only if its text node is present, and a missing element leaves that
        /// field as it was. With no document at all, every field gets a default instead: an empty
        /// port, output 1, and NoChange for both inputs.
        /// </summary>
        private void LoadSettings()
        {
            XmlDocument doc = m_settingsManager.Settings;

            if (doc != null)
            {
                XmlText node;

                node = doc.SelectSingleNode("/RelayActionSettings/OnInput/text()") as XmlText;
                if (node != null)
                {
                    string value = node.Value;
                    // Enum.Parse expects a member name like the one Enum.ToString writes in
                    // SaveSettings, and throws on text that names no member.
                    m_onInput = (Relay.Input)Enum.Parse(typeof(Relay.Input), value);
                }

                node = doc.SelectSingleNode("/RelayActionSettings/OffInput/text()") as XmlText;
                if (node != null)
                {
                    string value = node.Value;
                    m_offInput = (Relay.Input)Enum.Parse(typeof(Relay.Input), value);
                }

                node = doc.SelectSingleNode("/RelayActionSettings/Output/text()") as XmlText;
                if (node != null)
                {
                    m_output = int.Parse(node.Value);
                }

                node = doc.SelectSingleNode("/RelayActionSettings/PortName/text()") as XmlText;
                if (node != null)
                {
                    m_portName = node.Value;
                }
            }
            else
            {
                m_portName = "";
                m_output = 1;
                m_onInput = Relay.Input.NoChange;
                m_offInput = Relay.Input.NoChange;
            }
        }

        /// <summary>
        /// A true state selects the on input and a false state the off input; the port and output
        /// are the same in both cases.
        /// </summary>
        public void HandleEvent(EventInfo info)
        {
            if (info.State)
            {
                Relay.Set(m_portName, m_output, m_onInput);
            }
            else
            {
                Relay.Set(m_portName, m_output, m_offInput);
            }
        }

        public void Cleanup()
        {
        }

        public Form CreateConfigurationForm()
        {
            RelayConfigForm form = new RelayConfigForm();
            form.PortName = m_portName;
            form.Output = m_output;
            form.OnInput = m_onInput;
            form.OffInput = m_offInput;

            // The handler is attached before the caller shows the form, so however the form is
            // closed, the result is routed back into this action.
            form.FormClosed += configForm_FormClosed;
            return form;
        }

        private void configForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            RelayConfigForm configForm = (RelayConfigForm)sender;

            // Only OK copies the values; Cancel, which the form's Cancel button sets, leaves the
            // stored settings untouched.
            if (configForm.DialogResult == DialogResult.OK)
            {
                m_portName = configForm.PortName;
                m_output = configForm.Output;
                m_onInput = configForm.OnInput;
                m_offInput = configForm.OffInput;

                SaveSettings();
            }
        }

        private void SaveSettings()
        {
            // A fresh document is built on every save, so the previous settings are replaced as a
            // whole rather than edited.
            XmlDocument doc = new XmlDocument();

            doc.AppendChild(doc.CreateElement("RelayActionSettings"));

            XmlElement element;
            element = doc.CreateElement("OnInput");
            doc.DocumentElement.AppendChild(element);
            element.AppendChild(doc.CreateTextNode(m_onInput.ToString()));

            element = doc.CreateElement("OffInput");
            doc.DocumentElement.AppendChild(element);
            element.AppendChild(doc.CreateTextNode(m_offInput.ToString()));

            element = doc.CreateElement("Output");
            doc.DocumentElement.AppendChild(element);
            element.AppendChild(doc.CreateTextNode(m_output.ToString()));

            element = doc.CreateElement("PortName");
            doc.DocumentElement.AppendChild(element);
            element.AppendChild(doc.CreateTextNode(m_portName));

            m_settingsManager.Settings = doc;
        }

        #endregion

        public System.Drawing.Image Icon
        {
            get { return Properties.Resources.Relay; }
        }

        #region IAction Members


        public bool RequiresNetwork
        {
            get { return false; }
        }

        #endregion
    }
}
