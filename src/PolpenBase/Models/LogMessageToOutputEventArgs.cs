using System;

namespace PolpenBase.Models
{
    public enum LogMessageType
    {
        Info,
        Success,
        Error
    }

    public class LogMessageToOutputEventArgs : EventArgs
    {
        public string Message { get; }
        public string WorkspaceFolder { get; }
        public LogMessageType MessageType { get; }
        public string Category { get; }

        public LogMessageToOutputEventArgs(string message, string workspaceFolder, LogMessageType messageType, string category)
        {
            Message = message;
            WorkspaceFolder = workspaceFolder;
            MessageType = messageType;
            Category = category;
        }
    }
}
