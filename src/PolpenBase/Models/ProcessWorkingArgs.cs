using System;

namespace PolpenBase.Models
{
    public class ProcessWorkingArgs : EventArgs
    {
        public bool IsWorking { get; }

        public ProcessWorkingArgs(bool isWorking)
        {
            IsWorking = isWorking;
        }
    }

    public class WindowStateManagementEventArgs : EventArgs
    {
        public string WorkspaceFolder { get; }
        public string Procedure { get; }

        public WindowStateManagementEventArgs(string workspaceFolder, string procedure)
        {
            WorkspaceFolder = workspaceFolder;
            Procedure = procedure;
        }
    }
}
