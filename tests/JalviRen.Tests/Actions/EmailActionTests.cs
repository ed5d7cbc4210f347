/*
 * Runs EmailAction as a target would: it is initialized from a row holding only its settings XML,
 * then given a fixed event. The first test finds a free loopback port, starts aiosmtpd on it,
 * polls until it accepts connections and points the static AppSettings at it. It then checks the
 * header and body lines the server printed. The second test leaves no server configured and
 * expects the action to throw before it sends anything.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CALLEMEX.JalviRen.Actions;
using CALLEMEX.JalviRen.Data;
using CALLEMEX.JalviRen.DB;
using JalviRen.Tests.Data;
using Xunit;

namespace JalviRen.Tests.Actions
{
    /// <summary>
    /// The e-mail action as a target runs it, sending through the SMTP server that AppSettings
    /// names: Debian's aiosmtpd (python3-aiosmtpd) on a free loopback port, which prints each mail
    /// it receives.
    /// </summary>
    public class EmailActionTests
    {
        /// <summary>
        /// The texts the assertions look for come from this event: the alarm name "Hot", the sensor
        /// name "Moisture" and the reading 31.
        /// </summary>
        private static readonly EventInfo HOT = new EventInfo(1, 2, 3, 4, "North", 0, "Moisture", DateTime.UtcNow, true, 30,
            TimeSpan.FromMinutes(1), 6, "Hot", 2, ">", 31, false, true);

        /// <summary>
        /// Each call builds a fresh TargetAction whose only data is the settings XML, so the action
        /// sees nothing but what the test passes in.
        /// </summary>
        private static IAction Action(string settings)
        {
            TargetAction row = new TargetAction();
            row.Settings = settings;
            IAction email = new EmailAction();
            email.Initialize(row);
            return email;
        }

        [Fact]
        public void HandleEvent_MailsEveryAddressThroughTheConfiguredServer()
        {
            // Binding to port 0 lets the system choose a free port; the listener is stopped at
            // once so that aiosmtpd can bind the same number.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            using (new TestDatabase())
            using (StandIn server = new StandIn("/usr/bin/python3", "-u -m aiosmtpd -n -l 127.0.0.1:" + port))
            {
                // Polls at most 100 times with 100 ms between tries, so the server gets about ten
                // seconds to start listening.
                for (int i = 0; !Listening(port); i++)
                {
                    Assert.True(i < 100, "the SMTP server did not start");
                    Thread.Sleep(100);
                }
                AppSettings.SMTPServer = new Uri("smtp://127.0.0.1:" + port);
                AppSettings.EmailFromAddress = "jalviren@example.com";

                // No subject or message in the settings: the action's own templates are used.
                Action("<EmailSettings><TargetEmail>ops@example.com</TargetEmail><TargetEmail>lab@example.com</TargetEmail></EmailSettings>")
                    .HandleEvent(HOT);

                // aiosmtpd prints its END MESSAGE line after the whole mail, so once it appears
                // the Contains checks below see every header and body line.
                Assert.NotNull(server.WaitFor(l => l.Contains("END MESSAGE"), 10000));
                Assert.Contains("From: \"JalviRen\" <jalviren@example.com>", server.Lines);
                // The two TargetEmail entries go out as one mail, with both addresses in a single
                // To header.
                Assert.Contains("To: ops@example.com, lab@example.com", server.Lines);
                Assert.Contains("Subject: Alarm Hot triggered on sensor Moisture", server.Lines);
                Assert.Contains("Sensor: Moisture", server.Lines);
                Assert.Contains("Reading: 31", server.Lines);
            }
        }

        [Fact]
        public void HandleEvent_WithoutAServer_FailsBeforeSending()
        {
            using (new TestDatabase())
            {
                AppSettings.EmailFromAddress = "jalviren@example.com";

                ApplicationException error = Assert.Throws<ApplicationException>(
                    () => Action("<EmailSettings><TargetEmail>ops@example.com</TargetEmail></EmailSettings>").HandleEvent(HOT));
                Assert.Equal("SMTP Settings not fully configured", error.Message);
            }
        }

        /// <summary>
        /// A connection that opens means something accepts on the port. A refused one throws
        /// SocketException, which is read as "not listening yet".
        /// </summary>
        private static bool Listening(int port)
        {
            try
            {
                using (new TcpClient("127.0.0.1", port))
                    return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}
