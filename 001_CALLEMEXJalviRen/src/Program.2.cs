using System;
using System.IO;

namespace CALLEMEX.JalviRen
{
    /// <summary>
    /// Where the program keeps its data, and its version, which is also the version of a new
    /// database.
    /// </summary>
    internal static partial class Program
    {
        internal static string DataDirectory
        {
            // All user datafiles should be placed somewhere consistent across reboots
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "JalviRen"); }
        }

        internal static string DBPath
        {
            get { return Path.Combine(DataDirectory, "Database.sdf"); }
        }

        public static Version Version
        {
            get { return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version; }
        }
    }
}
