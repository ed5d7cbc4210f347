/*
 * Starts an external program for each event, with an argument line produced by formatting the
 * event through a stored format string. Initialize loads the program path and the format from the
 * settings XML. The configuration form edits them, and when the user or the owner closes it with
 * OK, they are saved back through SaveSettings under the element names Initialize reads.
 */
using System.Windows.Forms;
using System.Xml;
using System.Diagnostics;
using System.IO;
using System.Drawing;

namespace CALLEMEX.JalviRen.Actions
{
    public class RunProgramAction : IAction
    {
        /// <summary>
        /// Both start as empty strings so the form and ProcessStartInfo get a value even when no
        /// settings were loaded.
        /// </summary>
        private string m_programPath = "";
        private string m_argsFormatStr = "";

        private ISettingsManager m_settingsManager;

        #region IAction Members

        public string Name
        {
            get { return "Run Program"; }
        }

        public void Initialize(ISettingsManager settingsManager)
        {
            m_settingsManager = settingsManager;

            if (settingsManager != null)
            {
                XmlDocument doc = settingsManager.Settings;

                if (doc != null)
                {
                    XmlText node;

                    // The // prefix matches the element at any depth, not only under the document
                    // root.
                    node = doc.SelectSingleNode("//RunProgramSettings/ExecutablePath/text()") as XmlText;
                    if (node != null)
                    {
                        m_programPath = node.Value;
                    }

                    node = doc.SelectSingleNode("//RunProgramSettings/ArguementFormat/text()") as XmlText;
                    if (node != null)
                    {
                        m_argsFormatStr = node.Value;
                    }
                }
            }
        }

        public void HandleEvent(EventInfo info)
        {
            Process proc = new Process();

            // The event's ToString turns the stored format into the argument text. The program
            // runs in its own folder, and the method returns without waiting for it to exit.
            ProcessStartInfo startInfo = new ProcessStartInfo(m_programPath, info.ToString(m_argsFormatStr));
            startInfo.WorkingDirectory = Path.GetDirectoryName(m_programPath);

            proc.StartInfo = startInfo;
            proc.Start();
        }

        public void Cleanup()
        {
        }

        public Form CreateConfigurationForm()
        {
            RunProgramConfigForm f = new RunProgramConfigForm();
            f.ExecutablePath = m_programPath ?? "";
            f.ArgumentFormat = m_argsFormatStr ?? "";
            
            f.FormClosed += new FormClosedEventHandler(configForm_FormClosed);
            return f;
        }

        private void configForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            RunProgramConfigForm f = (RunProgramConfigForm)sender;

            // Closes for any other reason, such as application or Windows shutdown, never save,
            // even when the result is OK.
            if (e.CloseReason == CloseReason.UserClosing ||
                e.CloseReason == CloseReason.FormOwnerClosing)
            {
                if (f.DialogResult == DialogResult.OK)
                {
                    m_programPath = f.ExecutablePath;
                    m_argsFormatStr = f.ArgumentFormat;

                    SaveSettings();
                }
            }
        }

        private void SaveSettings()
        {
            XmlDocument doc = new XmlDocument();

            doc.AppendChild(doc.CreateElement("RunProgramSettings"));

            XmlElement execPath = doc.CreateElement("ExecutablePath");
            execPath.AppendChild(doc.CreateTextNode(m_programPath));
            doc.DocumentElement.AppendChild(execPath);

            XmlElement args = doc.CreateElement("ArguementFormat");
            args.AppendChild(doc.CreateTextNode(m_argsFormatStr));
            doc.DocumentElement.AppendChild(args);

            m_settingsManager.Settings = doc;
        }
        /// <summary>
        /// Shared by all instances: the Cmd resource is converted to a bitmap on first use, and
        /// that same bitmap is returned afterwards.
        /// </summary>
        private static Bitmap s_icon = null;
        public System.Drawing.Image Icon
        {
            get
            {
                if (s_icon == null)
                {
                    s_icon = Properties.Resources.Cmd.ToBitmap();
                }
                return s_icon;
            }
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
