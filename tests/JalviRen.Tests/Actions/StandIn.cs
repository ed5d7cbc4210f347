using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace JalviRen.Tests.Actions
{
    /// <summary>
    /// A server or device stand-in run as a process of its own, with its standard output kept line
    /// by line; Dispose stops it with SIGTERM, so that it can clean up (the relay board stops its
    /// socat), and kills it if it is still running after five seconds.
    /// </summary>
    internal sealed class StandIn : IDisposable
    {
        private readonly Process m_process;
        private readonly List<string> m_lines = new List<string>();

        /// <summary>
        /// The checkout's root, where JalviRen.sln is.
        /// </summary>
        public static string Root
        {
            get
            {
                string root = Path.GetDirectoryName(typeof(StandIn).Assembly.Location);
                while (!File.Exists(Path.Combine(root, "JalviRen.sln")))
                    root = Path.GetDirectoryName(root);
                return root;
            }
        }

        public StandIn(string fileName, string arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo(fileName, arguments);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            m_process = Process.Start(start);
            m_process.OutputDataReceived += (o, e) => { if (e.Data != null) lock (m_lines) { m_lines.Add(e.Data); Monitor.PulseAll(m_lines); } };
            m_process.BeginOutputReadLine();
        }

        /// <summary>
        /// Waits up to timeout milliseconds for a line that matches; returns it, or null.
        /// </summary>
        public string WaitFor(Func<string, bool> match, int timeout)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeout);
            lock (m_lines)
            {
                while (true)
                {
                    string line = m_lines.FirstOrDefault(match);
                    TimeSpan left = end - DateTime.UtcNow;
                    if (line != null || left <= TimeSpan.Zero)
                        return line;
                    Monitor.Wait(m_lines, left);
                }
            }
        }

        public List<string> Lines
        {
            get { lock (m_lines) return new List<string>(m_lines); }
        }

        public void Dispose()
        {
            if (!m_process.HasExited)
                using (Process kill = Process.Start("kill", m_process.Id.ToString()))
                    kill.WaitForExit();
            if (!m_process.WaitForExit(5000))
                m_process.Kill();
            m_process.WaitForExit();
            m_process.Dispose();
        }
    }
}
