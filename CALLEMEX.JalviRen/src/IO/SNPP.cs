/*
 * Sends one page over an SNPP connection and returns a text transcript of the session. Send
 * connects through the nested client, which reads the server greeting, then issues one PAGE
 * command per number, optional CALL, SUBJ and MESS commands, and finally SEND and QUIT. Each
 * command and the single reply line read after it are appended to the transcript. The connection
 * is closed in a finally block, but exceptions are not caught, so a failure returns no transcript
 * to the caller.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.IO;

namespace CALLEMEX.JalviRen.IO
{
    public static class SNPP
    {
        /// <summary>
        /// Empty or null callerID, subject or message skip their command. An empty numbers list
        /// sends no PAGE commands, but SEND and QUIT still go out.
        /// </summary>
        public static string Send(string hostName, int port, List<string> numbers, string message, string subject, string callerID)
        {
            StringBuilder conversation = new StringBuilder();

            // Send an SNPP message
            SNPPClient oClient = new SNPPClient();

            oClient.Hostname = hostName;
            oClient.Port = port;

            try
            {
                conversation.Append(oClient.Init() + "\n");

                foreach (string number in numbers)
                    ProcessMessage(oClient, "PAGE " + number, conversation);

                if (!string.IsNullOrEmpty(callerID))
                    ProcessMessage(oClient, "CALL " + callerID, conversation);

                if (!string.IsNullOrEmpty(subject))
                    ProcessMessage(oClient, string.Format("SUBJ {0}", subject), conversation);

                if (!string.IsNullOrEmpty(message))
                    ProcessMessage(oClient, string.Format("MESS {0}", message), conversation);

                ProcessMessage(oClient, "SEND", conversation);
                ProcessMessage(oClient, "QUIT", conversation);
            }
            finally
            {
                oClient.Close();
            }

            return conversation.ToString();
        }

        /// <summary>
        /// The transcript holds the command on one line and the server reply on the next. Reply
        /// codes are not checked, so an error reply does not stop the remaining commands.
        /// </summary>
        private static void ProcessMessage(SNPPClient client, string cmd, StringBuilder conversation)
        {
            conversation.Append(cmd);
            conversation.Append('\n');
            string response = client.Send(cmd);
            conversation.Append(response);
            conversation.Append('\n');
        }

        /// <summary>
        /// Init must be called before Send, because Send throws while no TcpClient exists. The port
        /// is 444 unless Port is set.
        /// </summary>
        private class SNPPClient
        {
            private Int32 iPort = 444;
            private String sHostname = "";
            private TcpClient oTcpConnect;

            public String Init()
            {
                // Only the empty string is rejected here. A null host name passes this check and
                // fails inside the TcpClient constructor, which gets wrapped as "host could not be
                // reached".
                if (this.sHostname == "")
                    throw new Exception("Unspecified host.");

                string sRetVal = "";

                try
                {
                    // Open the socket
                    this.oTcpConnect = new TcpClient(this.sHostname, this.iPort);

                    // Read the greeting
                    StreamReader oReader = new StreamReader(this.oTcpConnect.GetStream());
                    sRetVal = oReader.ReadLine();
                }
                catch (System.Exception e)
                {
                    throw new Exception("The host could not be reached.", e);
                }

                return sRetVal;
            }

            /// <summary>
            /// Each call wraps the same network stream in a new writer and reader, sends the
            /// command as one line and returns exactly one reply line. Any I/O failure comes back
            /// as a generic exception holding the original as its inner exception.
            /// </summary>
            public String Send(String Command)
            {
                String sRetVal = "";

                if (this.oTcpConnect == null)
                    throw new Exception("You must initialize the TCP Socket prior to sending a command.");

                try
                {
                    // Create the reader/writer
                    StreamWriter swWrite = new StreamWriter(oTcpConnect.GetStream());
                    StreamReader oReader = new StreamReader(oTcpConnect.GetStream());

                    // Send the command
                    swWrite.WriteLine(Command);
                    swWrite.Flush();

                    // Read the response.
                    sRetVal = oReader.ReadLine();
                }
                catch (System.Exception e)
                {
                    throw new Exception("The command could not be completed.", e);
                }

                return sRetVal;
            }

            public void Close()
            {
                if (this.oTcpConnect != null)
                    this.oTcpConnect.Close();
            }

            public Int32 Port
            {
                get
                {
                    return this.iPort;
                }
                set
                {
                    this.iPort = value;
                }
            }

            public String Hostname
            {
                get
                {
                    return this.sHostname;
                }
                set
                {
                    this.sHostname = value;
                }
            }
        }
    }
}
