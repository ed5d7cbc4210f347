/*
 * Checks that EmailAction, initialized from a target row's settings XML, lets an SmtpException
 * reach its caller when the configured SMTP server accepts no connection, instead of handling it
 * itself.
 */
using System;
using System.Net.Mail;
using CALLEMEX.JalviRen.Actions;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;
using JalviRen.Tests.Alarms;
using JalviRen.Tests.Data;
using Xunit;

namespace JalviRen.Tests.Actions
{
    public class EmailRefusedTests
    {
        /// <summary>
        /// A configured SMTP server that refuses the connection: the send fails, which the action
        /// runner reports as a failed e-mail action.
        /// </summary>
        [Fact]
        public void HandleEvent_ToAServerThatRefuses_Throws()
        {
            using (new TestDatabase())
            {
                // The server URI is loopback on the port AlarmEngineTests.FreePort returns; the
                // test counts on nothing listening there, so the send fails while connecting.
                AppSettings.SMTPServer = new Uri("smtp://127.0.0.1:" + AlarmEngineTests.FreePort());
                AppSettings.EmailFromAddress = "jalviren@example.com";
                TargetAction row = new TargetAction();
                row.Settings = "<EmailSettings><TargetEmail>ops@example.com</TargetEmail></EmailSettings>";
                IAction email = new EmailAction();
                email.Initialize(row);

                Assert.Throws<SmtpException>(() => email.HandleEvent(new EventInfo(1, 2, 3, 4, "North", 0, "Moisture", DateTime.UtcNow, true, 30,
                    TimeSpan.FromMinutes(1), 6, "Hot", 2, ">", 31, false, true)));
            }
        }
    }
}
