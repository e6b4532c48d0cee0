using System;
using System.Diagnostics;
using System.IO;
using PolpenBase.Models;
using PolpenBase.Utils;

namespace PolpenBase.Managers
{
    /// <summary>
    /// The static members carry every message to whoever shows them; an instance keeps the
    /// installer log file of one workspace, under its InstallerLogs folder.
    /// </summary>
    public class LogManager
    {
        private readonly string _workspaceFolder;
        private readonly string _logFolder;
        private readonly string _logFileName;

        public static event EventHandler<LogMessageToOutputEventArgs> LogToOutput;

        public LogManager(string workspaceFolder)
        {
            _workspaceFolder = workspaceFolder;
            _logFolder = Path.Combine(workspaceFolder, "InstallerLogs");
            _logFileName = Path.Combine(_logFolder, "MagoWebInstaller.log");
        }

        public static void LogMessage(string message, string workspaceFolder, LogMessageType messageType, string category)
        {
            LogToOutput?.Invoke(null, new LogMessageToOutputEventArgs(message, workspaceFolder, messageType, category));
        }

        public static void LogException(Exception exception, string message, string workspaceFolder)
        {
            LogMessage($"{message}: {exception.Message}", workspaceFolder, LogMessageType.Error, "");
        }

        /// <summary>
        /// Writes the lines shown so far over the log file.
        /// </summary>
        public void GenerateLog(string[] lines)
        {
            Directory.CreateDirectory(_logFolder);
            File.WriteAllLines(_logFileName, lines);
        }

        public string ReloadLog()
        {
            return File.Exists(_logFileName) ? File.ReadAllText(_logFileName) : "";
        }

        public void ClearLog()
        {
            if (File.Exists(_logFileName))
            {
                File.WriteAllText(_logFileName, "");
            }
        }

        public void OpenLogFolder()
        {
            Directory.CreateDirectory(_logFolder);
            var util = new ProcessUtility(_workspaceFolder);
            util.ProcessRequestAsync(new ProcessStartInfo("explorer.exe", _logFolder), "", false, "");
        }
    }
}
