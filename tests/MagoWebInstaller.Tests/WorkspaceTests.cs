/*
 * Drives install, update, recover, modify and uninstall through the window, and tests the
 * parameters manager on its own. Each window test queues the dialogs it expects in order, clicks a
 * main-window button and waits for a log line or control state that ends the flow. It then checks
 * the answered dialog texts, the order of lines in the log, the parameters file and the saved
 * settings. Tests that need an installed workspace begin with StartInstalled, whose scripts log
 * "services installed" and "services uninstalled", so log order shows which script ran first.
 */
using System.IO;
using System.Windows.Forms;
using GitPolpenLibrary.Managers;
using PolpenBase.Managers;
using PolpenBase.Models;
using Xunit;

namespace MagoWebInstaller.Tests
{
    public class WorkspaceTests : WindowTest
    {
        /// <summary>
        /// Same path that StartInstalled writes the parameters to.
        /// </summary>
        private string ParametersFile(string workspace) => Path.Combine(workspace, "release", "appsettings.Release.json");

        [Fact]
        public void InstallExtractsConfiguresInstallsAndAsksToRestart()
        {
            var workspace = Path.Combine(Temp, "new workspace");
            // The install script also calls scoop, which PATH resolves to the stubs folder.
            var release = MakeRelease("Write-Output 'services installed'; scoop install rabbitmq");
            Start();

            Answer("InstallMagoWeb", d => { Fill(d, "txtWorkspaceFolder", workspace); Fill(d, "txtReleasePackage", release); });
            Answer("ConfigureMagoWeb", d => Fill(d, MagoWebConsts.magoWebHttpPort, "8080"));
            // Answering No to the restart prompt; the test then waits for "Restart skipped" in the
            // log.
            Answer("MessageBoxForm", button: "No");
            Click("btnAdd");
            WaitFor(() => Log.Contains("Restart skipped"));

            // Answered is joined because only the start of this message is checked, while a list
            // Contains needs an exact entry.
            Assert.Contains("MessageBoxForm: The installer must restart", string.Join("\n", Answered));
            Assert.Contains("\"magoWebHttpPort\": \"8080\"", File.ReadAllText(ParametersFile(workspace)));
            Assert.Contains("services installed", Log);
            Assert.Equal(workspace, Find<TextBox>("txtPath").Text);
            Assert.Equal("Update MagoWeb", Find<Button>("btnAdd").Text);
            Assert.True(File.Exists(Path.Combine(workspace, "InstallerLogs", "MagoWebInstaller.log")));
        }

        [Fact]
        public void InstallDialogRefusesEmptyFieldsAndCancelChangesNothing()
        {
            Start();

            // No workspace is filled, so submitting brings the message box; the dialog then opens
            // again and is cancelled.
            Answer("InstallMagoWeb", d => Fill(d, "txtReleasePackage", MakeRelease()));
            Answer("MessageBoxForm");
            Answer("InstallMagoWeb", button: "Cancel");
            Click("btnAdd");
            WaitForAnswers();

            Assert.Contains("MessageBoxForm: Choose the workspace folder and the release package.", Answered);
            Assert.Equal("Install MagoWeb", Find<Button>("btnAdd").Text);
            // The workspace stays empty, as it is when there are no saved settings.
            Assert.Equal("", Settings.MagoWebParameters.WorkspaceFolder);
        }

        [Fact]
        public void FailingInstallScriptKeepsTheWindowInNone()
        {
            Start();

            // The install script exits with 3, and the configure dialog is accepted with its
            // defaults.
            Answer("InstallMagoWeb", d => { Fill(d, "txtWorkspaceFolder", Path.Combine(Temp, "ws")); Fill(d, "txtReleasePackage", MakeRelease("exit 3")); });
            Answer("ConfigureMagoWeb");
            Click("btnAdd");
            WaitFor(() => Log.Contains("install_services.ps1: exit code 3"));

            Assert.Equal("Install MagoWeb", Find<Button>("btnAdd").Text);
        }

        [Fact]
        public void UpdateExtractsTheNewReleaseAndKeepsTheParameters()
        {
            // The old install has port 8080, which the update must keep.
            var workspace = StartInstalled("{ \"magoWebHttpPort\": \"8080\" }");
            // A different name is needed because StartInstalled already built release.zip, and
            // MakeRelease returns a cached package by name.
            var release = MakeRelease("Write-Output 'release 2 installed'", "release2.zip");

            Answer("UpdateMagoWeb", d => Fill(d, "txtReleasePackage", release));
            Click("btnAdd");
            WaitFor(() => Log.Contains("release 2 installed"));

            Assert.Contains("Configuration files updated", Log);
            // The old services are uninstalled before the new release's install script runs.
            Assert.True(Log.IndexOf("services uninstalled") < Log.IndexOf("release 2 installed"));
            Assert.Contains("\"magoWebHttpPort\": \"8080\"", File.ReadAllText(ParametersFile(workspace)));
        }

        [Fact]
        public void RecoverTakesAWorkspaceWithScriptsAndKeepsItsParameters()
        {
            var workspace = StartInstalled("{ \"magoWebHttpPort\": \"8080\" }");
            // Closing and starting again with an empty workspace gives a fresh window with nothing
            // installed.
            Close();
            SaveSettings("");
            Start();

            // Temp has no scripts folder, so it is refused with a message before the real
            // workspace is chosen.
            Answer("AddExistingMagoWeb", d => Fill(d, "txtWorkspaceFolder", Temp));
            Answer("MessageBoxForm");
            Answer("AddExistingMagoWeb", d => Fill(d, "txtWorkspaceFolder", workspace));
            Click("BtnAddExisting");
            WaitFor(() => Find<TextBox>("txtPath").Text == workspace);

            Assert.Contains("MessageBoxForm: The folder holds no MagoWeb installation: its scripts folder is missing.", Answered);
            Assert.Contains("services installed", Log);
            Assert.Equal(workspace, SettingsManager.Load().MagoWebParameters.WorkspaceFolder);
            Assert.Contains("\"magoWebHttpPort\": \"8080\"", File.ReadAllText(ParametersFile(workspace)));
        }

        [Fact]
        public void RecoverWithoutParametersAsksForThem()
        {
            // With null parameters, recovery finds no parameters file and must ask for them.
            var workspace = StartInstalled(null);
            Close();
            SaveSettings("");
            Start();

            Answer("AddExistingMagoWeb", d => Fill(d, "txtWorkspaceFolder", workspace));
            Answer("ConfigureMagoWeb");
            Click("BtnAddExisting");
            WaitFor(() => Log.Contains("services installed"));

            Assert.True(File.Exists(ParametersFile(workspace)));
        }

        [Fact]
        public void ModifyWritesTheParametersAndReinstallsTheServices()
        {
            var workspace = StartInstalled();

            Answer("ConfigureMagoWeb", d => Fill(d, MagoWebConsts.magoWebHost, "magoweb.local"));
            Click("BtnConfigureParameters");
            WaitFor(() => Log.Contains("services installed"));

            // Modifying uninstalls the services before installing them again.
            Assert.True(Log.IndexOf("services uninstalled") < Log.IndexOf("services installed"));
            Assert.Contains("magoweb.local", File.ReadAllText(ParametersFile(workspace)));
        }

        [Fact]
        public void UninstallRemovesTheChosenAppsAndForgetsTheWorkspace()
        {
            // Under the SCOOP folder that the base constructor sets for this test.
            var apps = Path.Combine(Temp, "scoop", "apps");
            Directory.CreateDirectory(Path.Combine(apps, "postgresql"));
            Directory.CreateDirectory(Path.Combine(apps, "rabbitmq"));
            StartInstalled();

            // Only PostgreSQL is ticked, so RabbitMQ must survive.
            Answer("UninstallMagoWeb", d => ((CheckBox)d.Controls.Find("chkUninstallPostgres", true)[0]).Checked = true);
            Click("BtnUninstallMagoWeb");
            WaitFor(() => Find<Button>("btnAdd").Text == "Install MagoWeb");

            Assert.False(Directory.Exists(Path.Combine(apps, "postgresql")));
            Assert.True(Directory.Exists(Path.Combine(apps, "rabbitmq")));
            Assert.Equal("", SettingsManager.Load().MagoWebParameters.WorkspaceFolder);
        }

        [Fact]
        public void ParametersComeFromTheFileElseDefaultsAndAreRewrittenOnlyWithForce()
        {
            var workspace = Path.Combine(Temp, "workspace");
            // Used without the window, on a workspace folder that has not been created.
            var manager = new MagoWebConfigManager(workspace, "release");

            var defaults = manager.GetMagoWebParameters();
            Assert.Contains(defaults.MagoWebParameters, p => p.Name == MagoWebConsts.logFolderName && p.Value == Path.Combine(workspace, "Logs"));
            // With no file yet, generation writes it and returns true.
            Assert.True(manager.GenerateConfigFiles(defaults, false));

            defaults.MagoWebParameters[0].Value = "changed";
            // Without force an existing file is left alone and the call returns false, so the next
            // read still returns the old value.
            Assert.False(manager.GenerateConfigFiles(defaults, false));
            Assert.NotEqual("changed", manager.GetMagoWebParameters().MagoWebParameters[0].Value);
            Assert.True(manager.GenerateConfigFiles(defaults, true));
            Assert.Equal("changed", manager.GetMagoWebParameters().MagoWebParameters[0].Value);
        }
    }
}
