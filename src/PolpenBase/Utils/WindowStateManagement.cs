using System;
using System.Windows.Forms;
using PolpenBase.Models;

namespace PolpenBase.Utils
{
    /// <summary>
    /// Shows the wait cursor while a procedure runs; disposing it ends the procedure and raises
    /// ProcedureCompleted.
    /// </summary>
    public class WindowStateManagement : IDisposable
    {
        private readonly string _workspaceFolder;
        private readonly string _procedure;

        public static event EventHandler<WindowStateManagementEventArgs> ProcedureCompleted;

        public WindowStateManagement(string workspaceFolder, string procedure)
        {
            _workspaceFolder = workspaceFolder;
            _procedure = procedure;
            Application.UseWaitCursor = true;
        }

        public void Dispose()
        {
            Application.UseWaitCursor = false;
            ProcedureCompleted?.Invoke(this, new WindowStateManagementEventArgs(_workspaceFolder, _procedure));
        }
    }
}
