/*
 * Stand-in for the maker's servers (not available): the Analytics web service, its error-report
 * endpoint and the update server, as one small HTTP server on 127.0.0.1 (see Server.cs).
 *
 *   mono AnalyticsServer.exe [--port 8080] [--project NAME]... [--user NAME:PASSWORD]...
 *                            [--data FILE] [--updates DIR]
 *
 * --project  a project that gateways can be commissioned to (added if the data file lacks it);
 * --user     an account that may log in with that password;
 * --data     where the server keeps what it is sent, so that a restart keeps it;
 * --updates  the update folder (layout in UpdateService.cs); without it there is no update server.
 * The server has no projects or accounts other than those named here or kept in the data file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace Stubs.AnalyticsServer
{
    internal static class Program
    {
        private const int DEFAULT_PORT = 8080;

        private static int Main(string[] args)
        {
            int port = DEFAULT_PORT;
            string dataFile = null;
            string updatesDir = null;
            List<string> projects = new List<string>();
            Dictionary<string, string> users = new Dictionary<string, string>();

            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (value != null ? args[i] : string.Empty)
                {
                    case "--port":
                        port = int.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    case "--project":
                        projects.Add(value);
                        break;
                    case "--user":
                        int colon = value.IndexOf(':');
                        if (colon < 0)
                            return Usage();
                        users[value.Substring(0, colon)] = value.Substring(colon + 1);
                        break;
                    case "--data":
                        dataFile = value;
                        break;
                    case "--updates":
                        updatesDir = value;
                        break;
                    default:
                        return Usage();
                }
                i++;
            }

            Store store = dataFile != null ? Store.Load(dataFile) : new Store();
            foreach (string name in projects)
                store.AddProject(name);
            if (dataFile != null)
                store.Save(dataFile);

            Server server = new Server(port, store, dataFile, users, updatesDir);
            server.Start();
            Console.WriteLine("Listening on http://127.0.0.1:{0}/ ({1} projects, {2} users{3})", port,
                store.Projects.Count, users.Count, updatesDir != null ? ", updates from " + updatesDir : string.Empty);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        private static int Usage()
        {
            Console.Error.WriteLine("usage: AnalyticsServer.exe [--port 8080] [--project NAME]... [--user NAME:PASSWORD]... [--data FILE] [--updates DIR]");
            return 2;
        }
    }
}
