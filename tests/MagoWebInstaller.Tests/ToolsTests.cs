using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PolpenBase.Models;
using Xunit;

namespace MagoWebInstaller.Tests
{
    public class ToolsTests : WindowTest
    {
        /// <summary>
        /// Calls the form's private GetBaseUrl through reflection, so each call reads the
        /// parameters as they are at that moment.
        /// </summary>
        private string BaseUrl()
        {
            return (string)typeof(MagoWebManagerForm).GetMethod("GetBaseUrl", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Form, null);
        }

        [Fact]
        public void ClientUrlsFollowTheHttpsParameter()
        {
            // With magoWebSecure "true", the URL uses https and the HTTPS port, not the HTTP one.
            StartInstalled("{ \"magoWebHost\": \"magoweb.local\", \"magoWebSecure\": \"true\", \"magoWebHttpPort\": \"80\", \"magoWebHttpsPort\": \"443\", \"grafanaPort\": \"3000\" }");
            Assert.Equal("https://magoweb.local:443", BaseUrl());

            ClickMenu("btnMagoWeb", "OpenMagoWebClient");
            ClickMenu("btnMagoWeb", "openEspClient");
            ClickMenu("btnMagoWeb", "openGrafanaDashboard");

            // Changing the parameter in memory, with no restart, is enough to switch the URL. This
            // shows GetBaseUrl reads _magoWebParameters on every call.
            var parameters = (MagoWebParametersModel)typeof(MagoWebManagerForm).GetField("_magoWebParameters", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Form);
            parameters.MagoWebParameters.Find(p => p.Name == MagoWebConsts.magoWebSecure).Value = "false";
            Assert.Equal("http://magoweb.local:80", BaseUrl());
        }

        [Fact]
        public void FolderItemsOpenExistingFoldersOnly()
        {
            var logs = Path.Combine(Temp, "logs");
            Directory.CreateDirectory(logs);
            var workspace = StartInstalled($"{{ \"logFolderName\": \"{logs}\", \"storageFolderName\": \"{Path.Combine(Temp, "missing")}\" }}");

            ClickMenu("btnMagoWeb", "OpenMagoWebLogFolder");
            ClickMenu("btnMagoWeb", "OpenMagoWebTemporaryFolder");
            ClickMenu("btnMagoWeb", "OpenMagoWebMainFolder");
            // Log lines end with "\n", so matching it keeps a folder from also matching a longer
            // path that begins with it.
            WaitFor(() => Log.Contains("explorer: " + workspace + "\n"));

            Assert.Contains("explorer: " + logs + "\n", Log);
            // The storage folder was never created, so nothing naming it may reach the log, not
            // even an error.
            Assert.DoesNotContain("missing", Log);
        }

        [Fact]
        public void PowerShellStartsInTheScriptFolderWithoutBlocking()
        {
            var workspace = StartInstalled();
            var scripts = Path.Combine(workspace, "Standard", "MagoWebScripts");

            ClickMenu("btnMagoWeb", "OpenPowershellOnScriptFolder");

            // The click returns while PowerShell keeps running, so the test finds the process by
            // its working directory instead of waiting for it to exit.
            WaitFor(() => ProcessRunsIn(scripts));
        }

        /// <summary>
        /// Each /proc/&lt;pid&gt;/cwd is a symbolic link, and ls -l shows it as "name -&gt;
        /// target". Processes that can't be read are dropped with stderr.
        /// </summary>
        private static bool ProcessRunsIn(string folder)
        {
            var list = Process.Start(new ProcessStartInfo("sh", "-c \"ls -l /proc/[0-9]*/cwd 2>/dev/null\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            return list.StandardOutput.ReadToEnd().Contains("-> " + folder + "\n");
        }

        [Fact]
        public void DiagnosticReportsTheScriptResult()
        {
            StartInstalled();

            ClickMenu("btnMagoWeb", "RunDiagnostic");
            WaitFor(() => Log.Contains("Diagnostic completed successfully"));
            // diagnostic.ps1 exits with [int]$env:DIAGNOSTIC_EXIT. It is 0 while the variable is
            // unset and 2 here.
            Environment.SetEnvironmentVariable("DIAGNOSTIC_EXIT", "2");
            ClickMenu("btnMagoWeb", "RunDiagnostic");
            WaitFor(() => Log.Contains("Diagnostic completed, detected some errors"));
            // Environment variables are process-wide, so this one is cleared before another test's
            // diagnostic can see it.
            Environment.SetEnvironmentVariable("DIAGNOSTIC_EXIT", null);

            Assert.Contains("diagnostic ran", Log);
        }

        [Fact]
        public void InstallerLogsMenuOpensTheFolderAndClearsTheLog()
        {
            var workspace = StartInstalled();
            var logFolder = Path.Combine(workspace, "InstallerLogs");
            ClickMenu("btnMagoWeb", "RunDiagnostic");
            WaitFor(() => File.Exists(Path.Combine(logFolder, "MagoWebInstaller.log")));

            ClickMenu("btnOpenLogFolder", "OpenLogFolder");
            WaitFor(() => Log.Contains("explorer: " + logFolder));
            ClickMenu("btnOpenLogFolder", "Clearlog");

            // Clearlog empties both the window's logger and the log file on disk.
            Assert.Equal("", Log);
            Assert.Equal("", File.ReadAllText(Path.Combine(logFolder, "MagoWebInstaller.log")));
        }

        [Fact]
        public void ServicesStatusSaysWhenTheServiceManagerCantBeReached()
        {
            StartInstalled();
            string shown = null;

            // The fill runs while the dialog is still open, so the list items are captured before
            // OK closes it.
            Answer("MagoWebServicesStatus", d => shown = string.Join("\n", ((ListBox)d.Controls.Find("lstServices", true)[0]).Items.Cast<object>()));
            Click("BtnManageService");
            WaitForAnswers();

            Assert.StartsWith("The service manager can't be reached", shown);
        }

        [Fact]
        public void HelpFailureIsLogged()
        {
            StartInstalled();

            Click("btnHelp");

            Assert.Contains("Help Exception", Log);
        }
    }
}
