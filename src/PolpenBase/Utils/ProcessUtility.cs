using System.Diagnostics;
using System.Threading.Tasks;
using PolpenBase.Managers;
using PolpenBase.Models;

namespace PolpenBase.Utils
{
    /// <summary>
    /// Starts a process for a workspace and logs what it writes.
    /// </summary>
    public class ProcessUtility
    {
        private readonly string _workspaceFolder;

        public ProcessUtility(string workspaceFolder)
        {
            _workspaceFolder = workspaceFolder;
        }

        /// <summary>
        /// With newWindow the process starts in a window of its own and the call returns at once.
        /// Otherwise it waits for the process, logs its output lines (and its exit code unless
        /// silent) and returns whether the exit code is 0.
        /// </summary>
        public async Task<bool> ProcessRequestAsync(ProcessStartInfo startInfo, string workingDirectory, bool newWindow,
            string category, bool silent = true)
        {
            startInfo.UseShellExecute = false;
            if (!string.IsNullOrEmpty(workingDirectory))
            {
                startInfo.WorkingDirectory = workingDirectory;
            }

            if (newWindow)
            {
                Process.Start(startInfo);
                return true;
            }

            startInfo.CreateNoWindow = true;
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardError = true;
            using (var process = new Process { StartInfo = startInfo })
            {
                process.OutputDataReceived += (sender, e) => Log(e.Data, LogMessageType.Info, category);
                process.ErrorDataReceived += (sender, e) => Log(e.Data, LogMessageType.Error, category);
                process.Start();
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                await Task.Run(() => process.WaitForExit());

                if (!silent)
                {
                    Log($"{startInfo.FileName} {startInfo.Arguments}: exit code {process.ExitCode}",
                        process.ExitCode == 0 ? LogMessageType.Success : LogMessageType.Error, category);
                }
                return process.ExitCode == 0;
            }
        }

        private void Log(string line, LogMessageType messageType, string category)
        {
            if (line != null)
            {
                LogManager.LogMessage(line, _workspaceFolder, messageType, category);
            }
        }
    }
}
