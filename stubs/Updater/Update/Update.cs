/*
 * Stand-in for the maker's auto-updater, Update.exe (not available). It sits beside JalviRen.exe,
 * and Program.LaunchUpdater starts it as
 *   Update.exe <pid> "<download folder>"
 * after LiveUpdater.DownloadUpdate filled the folder as <Product>\<Version>\files\<content>,
 * \scripts\sql\<scripts>, \scripts\python\<scripts> and \dynamic\<files>. It
 * 1. waits for process <pid> (JalviRen) to exit;
 * 2. puts every file of a "files" or "dynamic" folder into its own folder: a .zip is unpacked
 *    there keeping its paths, any other file is copied there under its name (for "dynamic", the
 *    name without the number LiveUpdater put in front of it). A new Update.exe is written as
 *    Update.exe.update, since the running updater cannot replace itself: JalviRen swaps it in
 *    with ReplaceUpdater.exe at its next start;
 * 3. runs no SQL or Python script: JalviRen upgrades its database itself at start (DBUpdater);
 * 4. starts Autoupdate.xml's /AutoUpdate/Product/Executable again with its own process ID as the
 *    argument, so that JalviRen waits for it to exit before it replaces it;
 * 5. exits with 0, or with 1 when the update could not be put in place (JalviRen is started
 *    again all the same); 2 for wrong arguments.
 * Each step is appended to Autoupdate.log beside it. The revision of its assembly version is what
 * Program.ARev sends to the update server as Arev.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Threading;
using System.Xml;

[assembly: AssemblyVersion("1.0.0.1")]

namespace Stubs.Updater
{
    internal static class Update
    {
        private const string AUTOUPDATER_NAME = "Update.exe";
        private const string AUTOUPDATER_UPDATE_NAME = AUTOUPDATER_NAME + ".update";
        private const string AUTOUPDATE_CONFIG_FILENAME = "Autoupdate.xml";
        private const string AUTOUPDATE_LOG_FILENAME = "Autoupdate.log";

        private static string s_installDir = AppDomain.CurrentDomain.BaseDirectory;

        private static int Main(string[] args)
        {
            int pid;
            if (args.Length != 2 || !int.TryParse(args[0], out pid) || !Directory.Exists(args[1]))
            {
                Console.Error.WriteLine("usage: Update.exe PROCESS_ID DOWNLOAD_FOLDER");
                return 2;
            }
            Log("started: " + string.Join(" ", args));

            int result = 0;
            try
            {
                WaitForExit(pid);
                foreach (string dir in Directory.GetDirectories(args[1], "*", SearchOption.AllDirectories))
                {
                    string name = Path.GetFileName(dir);
                    string[] files = Directory.GetFiles(dir);
                    foreach (string file in files)
                    {
                        if (name == "files")
                            Apply(file, Path.GetFileName(file));
                        else if (name == "dynamic")
                            // LiveUpdater numbers listed files with as many digits as their count has.
                            Apply(file, Path.GetFileName(file).Substring(files.Length.ToString().Length));
                        else
                            Log("not applied: " + file);
                    }
                }
            }
            catch (Exception ex)
            {
                Log("failed: " + ex);
                result = 1;
            }

            Restart();
            Log("exit code " + result);
            return result;
        }

        private static void WaitForExit(int pid)
        {
            try
            {
                // Polled: Mono's WaitForExit does not wait for a process it did not start.
                using (Process process = Process.GetProcessById(pid))
                {
                    while (!process.HasExited)
                        Thread.Sleep(200);
                }
            }
            catch (ArgumentException)
            {
                // The process has already exited.
            }
            Log("process " + pid + " has exited");
        }

        /// <summary>
        /// Unpacks a .zip into the program's folder, or copies any other file there under the name given.
        /// </summary>
        private static void Apply(string file, string name)
        {
            if (!name.EndsWith(".zip", StringComparison.OrdinalIgnoreCase))
            {
                Put(file, name);
                return;
            }

            using (ZipArchive zip = ZipFile.OpenRead(file))
            {
                foreach (ZipArchiveEntry entry in zip.Entries)
                {
                    if (entry.Name.Length == 0)
                        continue;
                    string temp = Path.GetTempFileName();
                    entry.ExtractToFile(temp, true);
                    Put(temp, entry.FullName);
                    File.Delete(temp);
                }
            }
        }

        /// <summary>
        /// Copies a file to a path inside the program's folder; Update.exe goes to Update.exe.update.
        /// </summary>
        private static void Put(string source, string relativePath)
        {
            string root = Path.GetFullPath(s_installDir).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string target = Path.GetFullPath(Path.Combine(root, relativePath.Replace('\\', '/')));
            if (!target.StartsWith(root, StringComparison.Ordinal))
                throw new InvalidDataException("'" + relativePath + "' lies outside " + root);
            if (target == Path.Combine(root, AUTOUPDATER_NAME))
                target = Path.Combine(root, AUTOUPDATER_UPDATE_NAME);

            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(source, target, true);
            Log("updated " + target);
        }

        /// <summary>
        /// Starts the product's executable again, with this process's ID as its argument.
        /// </summary>
        private static void Restart()
        {
            try
            {
                XmlDocument config = new XmlDocument();
                config.Load(Path.Combine(s_installDir, AUTOUPDATE_CONFIG_FILENAME));
                XmlNode executable = config.SelectSingleNode("/AutoUpdate/Product/Executable/text()");
                ProcessStartInfo startInfo = new ProcessStartInfo(Path.Combine(s_installDir, executable.Value),
                    Process.GetCurrentProcess().Id.ToString());
                startInfo.WorkingDirectory = s_installDir;
                startInfo.UseShellExecute = false;
                Process.Start(startInfo).Dispose();
                Log("started " + startInfo.FileName + " " + startInfo.Arguments);
            }
            catch (Exception ex)
            {
                Log("could not start the program again: " + ex.Message);
            }
        }

        private static void Log(string message)
        {
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}", DateTime.Now, message);
            File.AppendAllText(Path.Combine(s_installDir, AUTOUPDATE_LOG_FILENAME), line + Environment.NewLine);
        }
    }
}
