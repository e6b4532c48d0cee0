using System;
using System.Windows.Forms;
using GitPolpenLibrary.UserControls;
using PolpenBase.Managers;
using PolpenBase.Models;

namespace MagoWebLibrary.Forms
{
    /// <summary>
    /// Asks for a new workspace folder and a release package, and extracts the package there.
    /// </summary>
    public class InstallMagoWeb : DialogForm
    {
        private readonly MagoWebConfiguration _configuration;
        private readonly TextBox _workspaceFolder;
        private readonly TextBox _releasePackage;

        public InstallMagoWeb(MagoWebConfiguration configuration) : base("Install MagoWeb")
        {
            _configuration = configuration;
            _workspaceFolder = AddPathRow("Workspace folder", "txtWorkspaceFolder");
            _releasePackage = AddPathRow("Release package", "txtReleasePackage", "Release package (*.zip)|*.zip");
        }

        protected override bool Accept()
        {
            if (_workspaceFolder.Text.Length == 0 || _releasePackage.Text.Length == 0)
            {
                return Refuse("Choose the workspace folder and the release package.");
            }

            try
            {
                MagoWebManager.ExtractRelease(_releasePackage.Text, _workspaceFolder.Text);
            }
            catch (Exception ex)
            {
                return Refuse("The release package could not be extracted: " + ex.Message);
            }
            _configuration.WorkspaceFolder = _workspaceFolder.Text;
            return true;
        }
    }
}
