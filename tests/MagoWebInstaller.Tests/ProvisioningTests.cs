using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace MagoWebInstaller.Tests
{
    /// <summary>
    /// The provisioning console stand-in, on the port of the first environment.
    /// </summary>
    public sealed class ConsoleFixture : IDisposable
    {
        private readonly Process _console;

        public ConsoleFixture()
        {
            _console = Process.Start(new ProcessStartInfo("python3",
                $"\"{Path.Combine(WindowTest.Stubs, "provisioning_console.py")}\" 5080 \"{Path.Combine(WindowTest.Stubs, "accounts.json")}\"") { UseShellExecute = false });
            for (var i = 0; i < 100 && !Listening(); i++)
            {
                Thread.Sleep(50);
            }
        }

        private static bool Listening()
        {
            try
            {
                new TcpClient("127.0.0.1", 5080).Dispose();
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        public void Dispose()
        {
            _console.Kill();
        }
    }

    public class ProvisioningTests : WindowTest, IClassFixture<ConsoleFixture>
    {
        private static Action<Form> Credentials(string accountName, string password)
        {
            return d => { Fill(d, "txtAccountName", accountName); Fill(d, "txtPassword", password); };
        }

        [Fact]
        public void LoginRefusesEmptyFieldsAndWrongPasswordsThenLogsIn()
        {
            StartInstalled();

            Answer("CredentialsForm", Credentials("alice", ""));
            Answer("MessageBoxForm");
            Answer("CredentialsForm", Credentials("alice", "wrong"));
            Answer("MessageBoxForm");
            Answer("CredentialsForm", Credentials("alice", "alice-pass"));
            Click("btnLoginLogoutprov");

            Assert.Equal("Logout (alice)", Find<Button>("btnLoginLogoutprov").Text);
            Assert.Contains("MessageBoxForm: Insert the account name and the password.", Answered);
            Assert.Contains(Answered, a => a.StartsWith("MessageBoxForm: Login refused") && a.Contains("401"));
        }

        [Fact]
        public void LogoutReadsLoginAgain()
        {
            StartInstalled();
            Answer("CredentialsForm", Credentials("bob", "bob-pass"));
            Click("btnLoginLogoutprov");
            Assert.Equal("Logout (bob)", Find<Button>("btnLoginLogoutprov").Text);

            Click("btnLoginLogoutprov");

            Assert.Equal("Login", Find<Button>("btnLoginLogoutprov").Text);
        }

        [Fact]
        public void ManageSubscriptionsAsksForCredentialsThenWritesTheCheckedKeys()
        {
            var workspace = StartInstalled("{ \"Subscriptions\": \"ERP-MFG\" }");

            Answer("CredentialsForm", button: "Cancel");
            Answer("MessageBoxForm");
            Click("btnManageSubscriptions");
            Assert.Contains("MessageBoxForm: Please insert the provisioning credentials first.", Answered);

            string[] listed = null;
            Answer("CredentialsForm", Credentials("alice", "alice-pass"));
            Answer("ManageSubscriptionsWeb", d =>
            {
                var subscriptions = (CheckedListBox)d.Controls.Find("lstSubscriptions", true)[0];
                listed = subscriptions.CheckedItems.Cast<GitPolpenLibrary.Managers.Subscription>().Select(s => s.Key).ToArray();
                subscriptions.SetItemChecked(0, true);
            });
            Click("btnManageSubscriptions");

            Assert.Equal(new[] { "ERP-MFG" }, listed);
            Assert.Contains("\"Subscriptions\": \"ERP-STD,ERP-MFG\"", File.ReadAllText(Path.Combine(workspace, "release", "appsettings.Release.json")));
        }

        [Fact]
        public void LoginGoesToTheConsoleOfTheChosenEnvironment()
        {
            StartInstalled();
            Find<ComboBox>("cmbMagoEnvironment").SelectedIndex = 1;

            Answer("CredentialsForm", Credentials("alice", "alice-pass"));
            Answer("MessageBoxForm");
            Answer("CredentialsForm", button: "Cancel");
            Click("btnLoginLogoutprov");

            Assert.Contains(Answered, a => a.StartsWith("MessageBoxForm: Login refused"));
            Assert.Equal("Login", Find<Button>("btnLoginLogoutprov").Text);
        }
    }
}
