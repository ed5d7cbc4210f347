using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CALLEMEX.Analytics;

namespace JalviRen.Tests.Analytics
{
    /// <summary>
    /// An HTTP listener on 127.0.0.1 that answers each request to /api/ with the XML a test's
    /// responder builds from the request and its raw body, or with status 500 for null.
    /// </summary>
    internal sealed class ApiServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Func<HttpListenerRequest, byte[], string> respond;

        public ApiServer(Func<HttpListenerRequest, byte[], string> respond)
        {
            this.respond = respond;
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Destination = new APIClientInfo { Name = "test", URL = "127.0.0.1:" + port, HTTPS = false };
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public APIClientInfo Destination { get; private set; }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                MemoryStream body = new MemoryStream();
                context.Request.InputStream.CopyTo(body);
                string xml = context.Request.QueryString["action"] == "logout" ? "<logout>success</logout>"
                    : respond(context.Request, body.ToArray());
                if (xml == null)
                {
                    // A responder's null is a server failure.
                    context.Response.StatusCode = 500;
                    context.Response.Close();
                    continue;
                }
                byte[] answer = Encoding.UTF8.GetBytes(xml);
                context.Response.ContentType = "text/xml";
                try
                {
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                }
                catch (IOException)
                {
                    // The client gave up waiting (a timeout test) and closed the connection.
                }
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
