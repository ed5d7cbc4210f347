using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using CALLEMEX.JalviRen.IO;

namespace CALLEMEX.JalviRen.Actions
{
    /// <summary>
    /// Represents an <see cref="IAction"/> that displays a pop-up with details about a CALLEMEX JalviRen event.
    /// </summary>
    public class PopupAction 
        : IAction
    {
        #region [ Members ]

        // Fields
        private ISettingsManager settingsManager;
        private string message;

        // Static Fields
        private static Bitmap s_icon;

        #endregion

        #region [ Properties ]

        /// <summary>
        /// Gets the name of the <see cref="PopupAction"/>.
        /// </summary>
        public string Name
        {
            get
            {
                return "Popup";
            }
        }

        #endregion

        #region [ Methods ]

        /// <summary>
        /// Initializes the <see cref="PopupAction"/>.
        /// </summary>
        /// <param name="settingsManager"><see cref="ISettingsManager"/> used to load and save the settings of the pop-up action.</param>
        public void Initialize(ISettingsManager settingsManager)
        {
            // Null is accepted here, and the default template is then used.
            this.settingsManager = settingsManager;
            // Default template, kept when no stored message exists. The $(...) macros are filled
            // in from the event when it is shown, and line breaks are shown as typed.
            message = "EventID: $(EventID)\r\n" +
                "AlarmID: $(AlarmID)\r\n" +
                "Warning Level: $(WarningLevel)\r\n" +
                "Sensor: $(SensorName)\r\n" +
                "Sensor ID: $(SensorID)\r\n" +
                "Input: $(SensorInput)\r\n" +
                "Node: $(NodeName)\r\n" +
                "Node ID: $(NodeID)\r\n" + 
                "Node PhyID: $(PhyID)\r\n" +
                "Date: $(Date)\r\n" +
                "State: $(State)\r\n" +
                "Manually Cleared: $(ManualClear)\r\n" +
                "Alarm Operator: $(AlarmOperator)\r\n" +
                "Threshold Value: $(Threshold)\r\n" +
                "Threshold Window: $(Window)\r\n" +
                "Reading: $(Reading)";

            if (settingsManager != null)
            {
                XmlDocument settings = settingsManager.Settings;

                if (settings != null)
                {
                    // The path must match the PromptSettings layout written by SaveSettings. An
                    // empty Message element has no text node, so the default stays.
                    XmlText messageNode = (XmlText)settings.SelectSingleNode("//PromptSettings/Message/text()");
                    if (messageNode != null)
                    {
                        message = messageNode.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Displays a pop-up with details about the event.
        /// </summary>
        /// <param name="info">Information about the event.</param>
        public void HandleEvent(EventInfo info)
        {
            // MessageBox.Show blocks this thread until the user dismisses the pop-up.
            MessageBox.Show(info.ToString(message), "CALLEMEX JalviRen - Alarm");
        }

        /// <summary>
        /// Cleans up any resources being used by the <see cref="PopupAction"/>.
        /// </summary>
        public void Cleanup()
        {
        }

        /// <summary>
        /// Creates a <see cref="Form"/> that allows the user to configure the <see cref="PopupAction"/>.
        /// </summary>
        /// <returns>A <see cref="Form"/> that allows the user to configure the <see cref="PopupAction"/>.</returns>
        public Form CreateConfigurationForm()
        {
            // Always prefilled once Initialize has run, because Initialize sets a message even
            // without stored settings.
            PopupConfigForm popup = new PopupConfigForm
            {
                Message = message
            };

            popup.FormClosed += new FormClosedEventHandler(inForm_FormClosed);

            return popup;
        }

        // Called when the configuration form of the pop-up action is closed.
        private void inForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Edits apply only for CloseReason None or UserClosing with an OK result. Other closes
            // leave the message as it was.
            if (e.CloseReason == CloseReason.None || e.CloseReason == CloseReason.UserClosing)
            {
                PopupConfigForm popup = (PopupConfigForm)sender;

                if (popup.DialogResult == DialogResult.OK)
                {
                    message = popup.Message;
                    // Runs after the field is updated, because SaveSettings writes the field's
                    // current value.
                    SaveSettings();
                }
            }
        }

        // Saves the settings being used by the pop-up action and
        // uploads them using the settings manager.
        private void SaveSettings()
        {
            // Each save builds a new document and replaces the stored settings whole.
            XmlDocument settings = new XmlDocument();

            settings.AppendChild(settings.CreateElement("PromptSettings"));

            XmlElement messageNode = settings.CreateElement("Message");
            settings.DocumentElement.AppendChild(messageNode);

            XmlText messageText = settings.CreateTextNode(message);
            messageNode.AppendChild(messageText);

            settingsManager.Settings = settings;
        }

        /// <summary>
        /// Gets the icon of the <see cref="PopupAction"/>.
        /// </summary>
        public Image Icon
        {
            get
            {
                // Shared by all instances and created on first use.
                if (s_icon == null)
                    s_icon = Properties.Resources.Popup.ToBitmap();

                return s_icon;
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the <see cref="PopupAction"/> requires the network.
        /// </summary>
        public bool RequiresNetwork
        {
            get
            {
                // The pop-up is shown locally.
                return false;
            }
        }

        #endregion
    }
}
