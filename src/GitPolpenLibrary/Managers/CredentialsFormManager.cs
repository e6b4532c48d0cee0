using System;
using System.Windows.Forms;
using GitPolpenLibrary.UserControls;

namespace GitPolpenLibrary.Managers
{
    public static class CredentialsFormManager
    {
        /// <summary>
        /// Asks for the provisioning account and logs in with it; null when the dialog is cancelled.
        /// </summary>
        public static ConsoleCredentials AskForCredentials(IWin32Window owner)
        {
            using (var form = new CredentialsForm())
            {
                return form.ShowDialog(owner) == DialogResult.OK ? ConsoleCredentialsManager.Credentials : null;
            }
        }

        private class CredentialsForm : DialogForm
        {
            private readonly TextBox _accountName;
            private readonly TextBox _password;

            public CredentialsForm() : base("Provisioning login")
            {
                _accountName = AddRow("Account name", new TextBox { Name = "txtAccountName" });
                _password = AddRow("Password", new TextBox { Name = "txtPassword", UseSystemPasswordChar = true });
            }

            protected override bool Accept()
            {
                if (_accountName.Text.Length == 0 || _password.Text.Length == 0)
                {
                    return Refuse("Insert the account name and the password.");
                }

                try
                {
                    ConsoleCredentialsManager.Login(_accountName.Text, _password.Text);
                    SettingsManager.SettingsManagerInstance.ProvisioningPassword = _password.Text;
                    return true;
                }
                catch (Exception ex)
                {
                    return Refuse("Login refused: " + ex.Message);
                }
            }
        }
    }
}
