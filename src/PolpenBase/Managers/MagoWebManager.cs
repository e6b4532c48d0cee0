using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using PolpenBase.Models;
using PolpenBase.Utils;

namespace PolpenBase.Managers
{
    /// <summary>
    /// Runs the scripts of a workspace. Every procedure raises WorkingEvent (true, then false)
    /// and runs inside a WindowStateManagement.
    /// </summary>
    public static class MagoWebManager
    {
        public static event EventHandler<ProcessWorkingArgs> WorkingEvent;

        public static Task<bool> InstallServices(MagoWebConfiguration configuration)
        {
            return RunProcedure(configuration.WorkspaceFolder, "Installing the services", "", "-File install_services.ps1");
        }

        /// <summary>
        /// Uninstalls the services, then removes PostgreSQL and RabbitMQ through scoop when asked.
        /// </summary>
        public static Task<bool> UninstallAll(string workspaceFolder, bool uninstallPostgres, bool uninstallRabbit)
        {
            var commands = new[]
            {
                "-File uninstall_services.ps1",
                uninstallPostgres ? "-Command scoop uninstall postgresql" : null,
                uninstallRabbit ? "-Command scoop uninstall rabbitmq" : null
            };
            return RunProcedure(workspaceFolder, "Uninstalling the services", "", commands);
        }

        public static Task<bool> RunDiagnostics(string workspaceFolder, string category)
        {
            return RunProcedure(workspaceFolder, "Running the diagnostic", category, "-File diagnostic.ps1");
        }

        /// <summary>
        /// Extracts a release package over the workspace folder, replacing the files it holds.
        /// </summary>
        public static void ExtractRelease(string releasePackage, string workspaceFolder)
        {
            using (var archive = ZipFile.OpenRead(releasePackage))
            {
                foreach (var entry in archive.Entries)
                {
                    var fileName = Path.GetFullPath(Path.Combine(workspaceFolder, entry.FullName));
                    Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                    if (entry.Name.Length > 0)
                    {
                        entry.ExtractToFile(fileName, true);
                    }
                }
            }
        }

        /// <summary>
        /// Runs each PowerShell command in the scripts folder and stops at the first that fails.
        /// </summary>
        private static async Task<bool> RunProcedure(string workspaceFolder, string procedure, string category, params string[] commands)
        {
            WorkingEvent?.Invoke(null, new ProcessWorkingArgs(true));
            using (new WindowStateManagement(workspaceFolder, procedure))
            {
                try
                {
                    LogManager.LogMessage(procedure, workspaceFolder, LogMessageType.Info, category);
                    foreach (var command in commands)
                    {
                        if (command == null)
                        {
                            continue;
                        }
                        var process = new ProcessUtility(workspaceFolder);
                        var startInfo = new ProcessStartInfo("powershell.exe", "-ExecutionPolicy Bypass " + command);
                        if (!await process.ProcessRequestAsync(startInfo, MagoWebPathFinder.GetScriptsFolder(workspaceFolder), false, category, false))
                        {
                            return false;
                        }
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    LogManager.LogException(ex, procedure, workspaceFolder);
                    return false;
                }
                finally
                {
                    WorkingEvent?.Invoke(null, new ProcessWorkingArgs(false));
                }
            }
        }
    }
}
