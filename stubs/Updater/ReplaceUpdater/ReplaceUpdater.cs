/*
 * Stand-in for the maker's ReplaceUpdater.exe (not available). At its start JalviRen finds
 * Update.exe.update beside it, waits for the updater that started it to exit, and runs
 *   ReplaceUpdater.exe "<...\Update.exe.update>" "<...\Update.exe>"
 * waiting for its exit code. This moves the first file over the second and exits with 0, or
 * with 1 (and the reason on the error output) when it cannot; 2 for wrong arguments.
 */
using System;
using System.IO;

namespace Stubs.Updater
{
    internal static class ReplaceUpdater
    {
        private static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: ReplaceUpdater.exe NEW_FILE FILE_TO_REPLACE");
                return 2;
            }

            try
            {
                File.Copy(args[0], args[1], true);
                File.Delete(args[0]);
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Could not replace {0} with {1}: {2}", args[1], args[0], ex.Message);
                return 1;
            }
        }
    }
}
