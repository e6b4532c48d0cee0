using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GitPolpenLibrary.Managers;
using PolpenBase.Models;
using Xunit;

namespace MagoWebInstaller.Tests
{
    public class StartTests : WindowTest
    {
        [Fact]
        public void FirstStartChecksPrerequisitesOnceAndOpensInNone()
        {
            Start();

            Assert.Matches(@"^MagoWeb Installer v\d+\.\d+\.\d+\.\d+$", Form.Text);
            Assert.Contains("scoop is installed", Log);
            Assert.Contains("elevated", Log);
            Assert.True(Find<Button>("BtnAddExisting").Visible);
            Assert.False(Find<GroupBox>("gbProvisioning").Visible);
            Assert.True(Settings.PrerequisiteAlreadyChecked);

            Close();
            Start();
            Assert.DoesNotContain("scoop is installed", Log);
        }

        [Fact]
        public void SavedWorkspaceOpensInstalledOnlyWhileItExists()
        {
            SaveSettings(Path.Combine(Temp, "gone"));
            Start();
            Assert.Equal("Install MagoWeb", Find<Button>("btnAdd").Text);
            Close();

            var workspace = StartInstalled();
            Assert.Equal(workspace, Find<TextBox>("txtPath").Text);
            Assert.Equal("Update MagoWeb", Find<Button>("btnAdd").Text);
            Assert.True(Find<GroupBox>("gbProvisioning").Visible);
            Assert.True(Find<GroupBox>("gbOthers").Visible);
        }

        [Fact]
        public void ThemeSwitchChangesColoursBothWaysAndSavesTheScheme()
        {
            Start();
            var themeSwitch = Find<CheckBox>("themeSwitch");

            themeSwitch.Checked = true;
            Assert.Equal(Color.FromArgb(51, 51, 51), Form.BackColor);
            Assert.Equal("Grey", Settings.LastColorSchemeName);
            themeSwitch.Checked = false;
            Assert.Equal(Color.FromArgb(242, 242, 242), Form.BackColor);
            Assert.Equal("Blue", Settings.LastColorSchemeName);

            themeSwitch.Checked = true;
            Close();
            Assert.Equal("Grey", SettingsManager.Load().LastColorSchemeName);
        }

        [Fact]
        public void LanguageRelabelsTheWindowAndComesBack()
        {
            Start();
            var language = Find<ComboBox>("cmbLanguage");
            Assert.Equal(new object[] { "en", "it" }, language.Items.Cast<object>());

            language.SelectedItem = "it";
            Assert.Equal("Installa MagoWeb", Find<Button>("btnAdd").Text);
            Close();

            Start();
            Assert.Equal("it", Find<ComboBox>("cmbLanguage").SelectedItem);
            Assert.Equal("Installa MagoWeb", Find<Button>("btnAdd").Text);
        }

        [Fact]
        public void EnvironmentLoadsItsConsoleAndComesBack()
        {
            // A saved key that differs from the shown name is still found at the next start.
            MagoEnvironments.Environments[1].Environment = "testing";
            try
            {
                Start();
                Assert.Equal("http://127.0.0.1:5080", ConfigManager.ProvisioningUrl);

                Find<ComboBox>("cmbMagoEnvironment").SelectedIndex = 1;
                Assert.Equal("http://127.0.0.1:5081", ConfigManager.ProvisioningUrl);
                Close();

                ConfigManager.LoadSettings("Production");
                Start();
                Assert.Equal(1, Find<ComboBox>("cmbMagoEnvironment").SelectedIndex);
                Assert.Equal("http://127.0.0.1:5081", ConfigManager.ProvisioningUrl);
            }
            finally
            {
                MagoEnvironments.Environments[1].Environment = "test";
            }
        }

        [Fact]
        public void RestartWithReloadLogShowsThePreviousLog()
        {
            var workspace = Path.Combine(Temp, "workspace");
            Directory.CreateDirectory(Path.Combine(workspace, "InstallerLogs"));
            File.WriteAllText(Path.Combine(workspace, "InstallerLogs", "MagoWebInstaller.log"), "line of the previous session\n");
            SaveSettings(workspace);

            Start("--reloadLog");

            var restarted = Log.IndexOf("Application successfully restarted");
            Assert.InRange(Log.IndexOf("line of the previous session"), 0, restarted);
        }

        [Fact]
        public void ClosingSavesTheSettingsWithoutThePassword()
        {
            var workspace = StartInstalled();
            Settings.ProvisioningPassword = "secret";

            Close();

            var saved = SettingsManager.Load();
            Assert.Equal(workspace, saved.MagoWebParameters.WorkspaceFolder);
            Assert.Equal("", saved.ProvisioningPassword);
        }
    }
}
