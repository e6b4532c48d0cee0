using System.Drawing;
using System.Windows.Forms;

namespace GitPolpenLibrary.UserControls
{
    /// <summary>
    /// Base of the dialogs built in code: labelled rows above OK and Cancel. OK closes the dialog
    /// only when Accept agrees.
    /// </summary>
    public class DialogForm : Form
    {
        private readonly FlowLayoutPanel _rows = new FlowLayoutPanel
        {
            Dock = DockStyle.Fill,
            FlowDirection = FlowDirection.TopDown,
            WrapContents = false,
            AutoScroll = true,
            Padding = new Padding(10)
        };

        public DialogForm(string title)
        {
            Text = title;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(540, 320);

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 40 };
            var btnCancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            var btnOk = new Button { Name = "btnOk", Text = "OK" };
            btnOk.Click += (sender, e) =>
            {
                if (Accept())
                {
                    DialogResult = DialogResult.OK;
                }
            };
            buttons.Controls.Add(btnCancel);
            buttons.Controls.Add(btnOk);
            Controls.Add(_rows);
            Controls.Add(buttons);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// Checks and applies what was entered; false keeps the dialog open.
        /// </summary>
        protected virtual bool Accept()
        {
            return true;
        }

        protected T AddRow<T>(string label, T control) where T : Control
        {
            if (label != null)
            {
                _rows.Controls.Add(new Label { Text = label, AutoSize = true });
            }
            control.Width = 500;
            _rows.Controls.Add(control);
            return control;
        }

        /// <summary>
        /// A text box for a path, with a button that browses for a folder or for a file.
        /// </summary>
        protected TextBox AddPathRow(string label, string name, string fileFilter = null)
        {
            var row = AddRow(label, new FlowLayoutPanel { AutoSize = true, WrapContents = false });
            var text = new TextBox { Name = name, Width = 460 };
            var browse = new Button { Text = "...", Width = 32 };
            browse.Click += (sender, e) =>
            {
                if (fileFilter == null)
                {
                    using (var dialog = new FolderBrowserDialog())
                    {
                        text.Text = dialog.ShowDialog(this) == DialogResult.OK ? dialog.SelectedPath : text.Text;
                    }
                    return;
                }
                using (var dialog = new OpenFileDialog { Filter = fileFilter })
                {
                    text.Text = dialog.ShowDialog(this) == DialogResult.OK ? dialog.FileName : text.Text;
                }
            };
            row.Controls.Add(text);
            row.Controls.Add(browse);
            return text;
        }

        /// <summary>
        /// Shows why the entry was refused; returns false for Accept to return.
        /// </summary>
        protected bool Refuse(string message)
        {
            MessageBox.Show(this, message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }
    }
}
