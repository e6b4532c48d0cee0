using System;
using System.Drawing;
using System.Windows.Forms;
using PolpenBase.Models;

namespace GitPolpenLibrary.UserControls
{
    /// <summary>
    /// The log pane: each message on a line of its own, coloured by its type.
    /// </summary>
    public class EnhancedRichTextBox : RichTextBox
    {
        public string Category { get; set; }

        /// <summary>
        /// Appends the message; callable from any thread.
        /// </summary>
        public void LogOutput(LogMessageToOutputEventArgs e, string workspaceFolder)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => LogOutput(e, workspaceFolder)));
                return;
            }

            SelectionStart = TextLength;
            SelectionLength = 0;
            SelectionColor = e.MessageType == LogMessageType.Error ? Color.Red
                : e.MessageType == LogMessageType.Success ? Color.Green : ForeColor;
            AppendText(e.Message + Environment.NewLine);
            SelectionColor = ForeColor;
            ScrollToCaret();
        }
    }
}
