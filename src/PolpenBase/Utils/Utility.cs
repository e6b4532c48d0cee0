using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;

namespace PolpenBase.Utils
{
    public static class Utility
    {
        /// <summary>
        /// Whether scoop has the app: its apps live under $SCOOP, else under the user's scoop folder.
        /// </summary>
        public static Task<bool> ExistAppInScoop(string appName)
        {
            var scoopFolder = Environment.GetEnvironmentVariable("SCOOP");
            if (string.IsNullOrEmpty(scoopFolder))
            {
                scoopFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "scoop");
            }
            return Task.FromResult(Directory.Exists(Path.Combine(scoopFolder, "apps", appName)));
        }

        /// <summary>
        /// Starts this installer again, elevated, with the given arguments.
        /// </summary>
        public static void RunAsAdministrator(string arguments)
        {
            Process.Start(new ProcessStartInfo(Assembly.GetExecutingAssembly().Location, arguments)
            {
                UseShellExecute = true,
                Verb = "runas"
            });
        }
    }
}
