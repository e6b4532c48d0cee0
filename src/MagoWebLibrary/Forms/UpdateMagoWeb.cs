using System;
using System.Windows.Forms;
using GitPolpenLibrary.UserControls;
using PolpenBase.Managers;
using PolpenBase.Models;

namespace MagoWebLibrary.Forms
{
    /// <summary>
    /// Asks for a newer release package and extracts it over the workspace.
    /// </summary>
    public class UpdateMagoWeb : DialogForm
    {
        private readonly MagoWebConfiguration _configuration;
        private readonly TextBox _releasePackage;
        private readonly CheckBox _useExistingConfiguration;

        public bool UseExistingConfiguration => _useExistingConfiguration.Checked;

        public UpdateMagoWeb(MagoWebConfiguration configuration) : base("Update MagoWeb")
        {
            _configuration = configuration;
            _releasePackage = AddPathRow("Release package", "txtReleasePackage", "Release package (*.zip)|*.zip");
            _useExistingConfiguration = AddRow(null, new CheckBox { Name = "chkUseExistingConfiguration", Text = "Use the existing configuration", Checked = true });
        }

        protected override bool Accept()
        {
            if (_releasePackage.Text.Length == 0)
            {
                return Refuse("Choose the release package.");
            }

            try
            {
                MagoWebManager.ExtractRelease(_releasePackage.Text, _configuration.WorkspaceFolder);
                return true;
            }
            catch (Exception ex)
            {
                return Refuse("The release package could not be extracted: " + ex.Message);
            }
        }
    }
}
