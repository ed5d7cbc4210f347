/*
 * Sends an alarm event as an email. The message, subject and recipients come from per-action XML
 * settings, and the SMTP server, sender and credentials come from AppSettings. Initialize resets
 * everything to defaults and then overrides it from any EmailSettings elements present. The
 * configuration form's close handler writes those same elements back and updates the fields, so
 * the next Initialize reads the saved values. HandleEvent checks the global SMTP settings, expands
 * the subject and message through EventInfo.ToString, and sends one message to all recipients. It
 * reports RequiresNetwork as true, so ActionRunner routes it through OnlineTaskManager.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Net;
using CALLEMEX.JalviRen.Data;
using System.Net.Mail;
using System.Xml;
using CALLEMEX.JalviRen;
using CALLEMEX.JalviRen.Properties;

namespace CALLEMEX.JalviRen.Actions
{
    public class EmailAction : IAction
    {
        internal static readonly Regex regEmail = new Regex(@"^[A-Z0-9._%+-]+@[A-Z0-9.-]+\.[A-Z]{2,4}$",
                                                            RegexOptions.IgnoreCase);
        /// <summary>
        /// Uses the $(Name) macro form that HandleEvent passes to info.ToString.
        /// </summary>
        private const String DEFAULT_SUBJECT = @"Alarm $(AlarmName) $(State) on sensor $(SensorName)";

        private ISettingsManager settingsManager;
        /// <summary>
        /// DestEmails returns this list itself, so callers that change the returned list change the
        /// recipients.
        /// </summary>
        private List<string> targetEmails = new List<string>();
        private String message;
        private String subject;
        /// <summary>
        /// Static, so every instance shares one bitmap, created on first use of Icon.
        /// </summary>
        private static System.Drawing.Bitmap s_icon = null;

        #region IAction Members

        public String Name
        {
            get { return "Email"; }
        }

        public String Subject
        {
            get { return subject; }
            set { subject = value; }
        }

        public String Message
        {
            get { return message; }
            set { message = value; }
        }

        public List<String> DestEmails
        {
            get { return targetEmails; }
        }

        public bool RequiresNetwork
        {
            get { return true; }
        }

        /// <summary>
        /// ApplyDefaults runs first and replaces the recipient list, so repeated calls do not pile
        /// up addresses. A null manager or document, or a missing element, leaves that default in
        /// place.
        /// </summary>
        public void Initialize(ISettingsManager settingsManager)
        {
            this.settingsManager = settingsManager;

            //Apply the default values as the defaults
            ApplyDefaults();

            if (settingsManager != null)
            {
                XmlDocument doc = settingsManager.Settings;

                if (doc != null)
                {
                    XmlText msgTextNode = (XmlText)doc.SelectSingleNode(@"//EmailSettings/Message/text()");

                    if (msgTextNode != null)
                    {
                        message = msgTextNode.Value;
                    }

                    XmlText subjectTextNode = (XmlText)doc.SelectSingleNode(@"//EmailSettings/Subject/text()");

                    if (subjectTextNode != null)
                    {
                        subject = subjectTextNode.Value;
                    }


                    XmlNodeList emailNodes = doc.SelectNodes(@"//EmailSettings/TargetEmail/text()");

                    // Adds one recipient per TargetEmail element, in document order.
                    foreach (XmlText textNode in emailNodes)
                    {
                        targetEmails.Add(textNode.Value);
                    }
                }
            }
        }

        private void ApplyDefaults()
        {
            targetEmails = new List<string>();

            message =
            @"EventID: $(EventID)
AlarmID: $(AlarmID)
Warning Level: $(WarningLevel)
Sensor: $(SensorName)
Sensor ID: $(SensorID)
Input: $(SensorInput)
Node: $(NodeName)
Node ID: $(NodeID)
Node PhyID: $(PhyID)
Date: $(Date)
State: $(State)
Manually Cleared: $(ManualClear)
Alarm Operator: $(AlarmOperator)
Threshold Value: $(Threshold)
Threshold Window: $(Window)
Reading: $(Reading)";

            subject = DEFAULT_SUBJECT;
        }

        public void HandleEvent(EventInfo info)
        {
            // Throws before any mail object is built when the global sender or server settings are
            // missing.
            SanityChecks();

            Uri smtpServer = AppSettings.SMTPServer;
            String fromAddress = AppSettings.EmailFromAddress;

            MailMessage mail = new MailMessage();

            mail.From =
                new MailAddress(fromAddress, "JalviRen");

            foreach (string email in targetEmails)
            {
                mail.To.Add(email);
            }

            // Both templates are expanded against the same event, so subject and body describe the
            // same occurrence.
            mail.Body = info.ToString(this.message);
            mail.Subject = info.ToString(this.subject);

            SmtpClient client = new SmtpClient(smtpServer.Host, smtpServer.Port);

            // SSL is turned on only when the configured URI scheme is exactly "ssmtp". Host and
            // port also come from that URI.
            client.EnableSsl = smtpServer.Scheme.Equals("ssmtp");

            String username = AppSettings.SMTPUser;
            String password = AppSettings.SMTPPassword;

            // Credentials are set only when both the user name and the password are non-empty;
            // otherwise the client sends without them.
            if (!String.IsNullOrEmpty(username) && !String.IsNullOrEmpty(password))
            {
                client.Credentials = new NetworkCredential(username, password);
            }

            // Send failures propagate to the caller, which in ActionRunner reports them as an
            // action failure.
            client.Send(mail);
        }

        private void SanityChecks()
        {
            if (AppSettings.SMTPServer == null)
                throw new ApplicationException("SMTP Settings not fully configured");

            if (String.IsNullOrEmpty(AppSettings.EmailFromAddress))
                throw new ApplicationException("No from address specified in mail settings");
        }

        public void Cleanup()
        {
        }

        /// <summary>
        /// The caller shows the returned form; settings are saved by the FormClosed handler, not
        /// here.
        /// </summary>
        public System.Windows.Forms.Form CreateConfigurationForm()
        {
            EmailConfigForm configForm = new EmailConfigForm(this);
            configForm.FormClosed += configForm_FormClosed;
            return configForm;
        }

        private void configForm_FormClosed(Object sender, FormClosedEventArgs e)
        {
            // Saves only when the form closes with DialogResult OK, which the Save button sets
            // after validation. A cancelled form leaves both the settings and the fields
            // unchanged.
            if (e.CloseReason == CloseReason.None || e.CloseReason == CloseReason.UserClosing)
            {
                EmailConfigForm form = (EmailConfigForm)sender;
                if (form.DialogResult == DialogResult.OK)
                {
                    // Rebuilds the whole EmailSettings document in the shape Initialize reads
                    // back, with one TargetEmail element per address.
                    XmlDocument doc = new XmlDocument();
                    doc.AppendChild(doc.CreateElement("EmailSettings"));

                    XmlElement messageElement = doc.CreateElement("Message");
                    doc.DocumentElement.AppendChild(messageElement);
                    XmlText messageText = doc.CreateTextNode(form.Message);
                    messageElement.AppendChild(messageText);

                    XmlElement subjectElement = doc.CreateElement("Subject");
                    doc.DocumentElement.AppendChild(subjectElement);
                    XmlText subjectText = doc.CreateTextNode(form.Subject);
                    subjectElement.AppendChild(subjectText);

                    foreach (string email in form.DestEmails)
                    {
                        XmlElement targetElement = doc.CreateElement("TargetEmail");
                        XmlText targetText = doc.CreateTextNode(email);
                        targetElement.AppendChild(targetText);
                        doc.DocumentElement.AppendChild(targetElement);
                    }

                    // Needs a non-null settings manager, so Initialize must have run with one
                    // before the form is closed with OK.
                    settingsManager.Settings = doc;

                    message = form.Message;
                    subject = form.Subject;
                    // The form's DestEmails getter builds a new list, so the action keeps no
                    // reference to the form's items.
                    targetEmails = form.DestEmails;
                }
            }
        }

        public System.Drawing.Image Icon
        {
            get
            {
                if (s_icon == null)
                {
                    s_icon = Resources.Email.ToBitmap();
                }

                return s_icon;
            }
        }

        #endregion
    }
}
