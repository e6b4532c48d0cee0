using System.IO;
using System.Windows.Forms;
using GitPolpenLibrary.UserControls;
using PolpenBase.Models;
using PolpenBase.Utils;

namespace MagoWebLibrary.Forms
{
    /// <summary>
    /// Asks for a workspace that already holds MagoWeb.
    /// </summary>
    public class AddExistingMagoWeb : DialogForm
    {
        private readonly MagoWebConfiguration _configuration;
        private readonly TextBox _workspaceFolder;
        private readonly CheckBox _useExistingConfiguration;

        public bool UseExistingConfiguration => _useExistingConfiguration.Checked;

        public AddExistingMagoWeb(MagoWebConfiguration configuration) : base("Recover existing installation")
        {
            _configuration = configuration;
            _workspaceFolder = AddPathRow("Workspace folder", "txtWorkspaceFolder");
            _useExistingConfiguration = AddRow(null, new CheckBox { Name = "chkUseExistingConfiguration", Text = "Use the existing configuration", Checked = true });
        }

        protected override bool Accept()
        {
            if (_workspaceFolder.Text.Length == 0)
            {
                return Refuse("Choose the workspace folder.");
            }

            if (!Directory.Exists(MagoWebPathFinder.GetScriptsFolder(_workspaceFolder.Text)))
            {
                return Refuse("The folder holds no MagoWeb installation: its scripts folder is missing.");
            }
            _configuration.WorkspaceFolder = _workspaceFolder.Text;
            return true;
        }
    }
}
