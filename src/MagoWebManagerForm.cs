/*
 * A Windows Forms window that installs, updates, recovers, reconfigures and uninstalls a MagoWeb
 * workspace, and opens its web clients, folders, logs and help file. On load it attaches to the
 * static log event, runs the prerequisite script until that script has succeeded once, and, if the
 * saved workspace folder exists, switches to the Installed state and builds the folder-dependent
 * managers in PostInitialize. Two inputs drive the controls through UpdateInterface:
 * _installationState decides what is visible and a working flag decides what is enabled.
 * MagoWebManager.WorkingEvent and every long operation call it. The same MagoWebConfiguration
 * object is held both in _magoWebConfiguration and in the shared SettingsManager instance, and it
 * is saved on close and after every install step. Most menu actions read _magoWebParameters, so
 * PostInitialize must have run before they are reachable.
 */
using GitPolpenLibrary.Managers;
using GitPolpenLibrary.Properties;
using GitPolpenLibrary.UserControls;
using MagoWebLibrary.Forms;
using MaterialSkin;
using MaterialSkin.Controls;
using MagoWebInstaller.Properties;
using PolpenBase.Managers;
using PolpenBase.Models;
using PolpenBase.Utils;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace MagoWebInstaller
{
    /// <summary>
    /// Main installer window, built on MaterialFormBase, which supplies the theme-change and
    /// LocalizeText hooks that this class overrides.
    /// </summary>
    public class MagoWebManagerForm : GitPolpenLibrary.UserControls.MaterialFormBase
    {
        #region Members

        /// <summary>
        /// Created only in PostInitialize, so it stays null until a workspace folder is known.
        /// WindowStateManagement_ProcedureCompleted guards it with ?., but the log-menu handlers
        /// and ReloadLog rely on the Installed state having been reached first.
        /// </summary>
        private LogManager _logManager;
        /// <summary>
        /// Bound to the workspace with the "release" configuration. BtnConfigureParameters_Click
        /// uses it to re-read the parameter file before opening the configuration dialog.
        /// </summary>
        private MagoWebConfigManager _magoWebConfigManager;
        /// <summary>
        /// Name/value parameter list of the installed workspace. GetBaseUrl, OpenGrafanaClient and
        /// the folder openers search it by exact name.
        /// </summary>
        private MagoWebParametersModel _magoWebParameters;
        /// <summary>
        /// After Initialize, this is the same object as
        /// SettingsManager.SettingsManagerInstance.MagoWebParameters, so changes made by the
        /// install dialogs are saved when SaveSettings writes it back. WorkspaceFolder is set to ""
        /// after an uninstall.
        /// </summary>
        private MagoWebConfiguration _magoWebConfiguration;
        /// <summary>
        /// Only None and Installed are assigned in this class. UpdateInterface and LocalizeText
        /// read it to choose which buttons to show and what text btnAdd carries.
        /// </summary>
        private InstallationStates _installationState = InstallationStates.None;
        /// <summary>
        /// Environment key last applied. It lets cmbMagoEnvironment_SelectedIndexChanged skip
        /// reloading settings when the same environment is picked again.
        /// </summary>
        private string _lastMagoEnvironment = "";
        /// <summary>
        /// Set by ApplyArgs when "--reloadLog" is passed and read once at the end of OnLoad, so
        /// ApplyArgs has to run before the form loads.
        /// </summary>
        private bool _reloadLog;

        #endregion

        #region Designer members

        private IContainer components;
        private ToolTip toolTip1;
        private EnhancedGroupBox gbProvisioning;
        private EnhancedRichTextBox logger;
        private MaterialRaisedButton btnManageSubscriptions;
        private EnhancedGroupBox GbManage;
        private MaterialRaisedButton BtnConfigureParameters;
        private MaterialRaisedButton BtnUninstallMagoWeb;
        private EnhancedGroupBox gbConfiguration;
        private MaterialRaisedButton btnAdd;
        private MaterialSingleLineTextField txtPath;
        private MaterialLabel lblText;
        private MenuButton btnLoginLogoutprov;
        private MenuButton BtnManageService;
        private MaterialRaisedButton btnInstallP;
        private EnhancedGroupBox gbOthers;
        private MenuButton btnOpenLogFolder;
        private PictureBox pictureBox1;
        private MaterialRaisedButton BtnAddExisting;
        private MenuButton btnMagoWeb;
        private ComboBox cmbMagoEnvironment;
        private PictureBox loadingPicture;
        private ComboBox cmbLanguage;
        private MaterialRaisedButton btnHelp;

        #endregion

        /// <summary>
        /// Subscribes to two static events: one refreshes the UI when a procedure finishes working,
        /// the other writes the log file when a WindowStateManagement procedure completes.
        /// </summary>
        public MagoWebManagerForm()
        {
            InitializeComponent();

            EnableThemeChanger = true;
            HideColorChange = true;

            WindowStateManagement.ProcedureCompleted += WindowStateManagement_ProcedureCompleted;
            MagoWebManager.WorkingEvent += MagoWebManager_WorkingEvent;

            // Replaces the designer title "MagoWeb Installer" with one that carries the entry
            // assembly version.
            this.Text = $"MagoWeb Installer v{Assembly.GetEntryAssembly().GetName().Version}";
        }

        #region Form override methods

        /// <summary>
        /// The dark theme selects the "Grey" colour scheme and any other theme selects "Blue". The
        /// name is stored in settings before ApplyColorScheme reads it.
        /// </summary>
        protected override void OnThemeChanged()
        {
            base.OnThemeChanged();

            if (MaterialSkinManager.Instance.Theme == MaterialSkinManager.Themes.DARK)
            {
                SettingsManager.SettingsManagerInstance.LastColorSchemeName = "Grey";
                ThemeManager.ApplyColorScheme();
                return;
            }

            SettingsManager.SettingsManagerInstance.LastColorSchemeName = "Blue";
            ThemeManager.ApplyColorScheme();
        }

        /// <summary>
        /// Builds the language list: "en" is always index 0, followed by subfolders of the
        /// executable's folder whose names look like culture tags. Each selection goes through
        /// cmbLanguage_SelectedIndexChanged, which saves the preference.
        /// </summary>
        private void SetLanguageCombo()
        {
            var executable = new DirectoryInfo(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
            if (!executable.Exists)
            {
                // If the folder cannot be found, the combo stays empty and nothing is selected.
                return;
            }
            cmbLanguage.Items.Add("en");
            // Letters 1–8 long, optionally followed by dash-separated groups of letters or digits.
            // So "it", "pt-BR" and "zh-Hans" match, but so does any short plain folder name such
            // as "bin".
            var languageRegex = new Regex(@"^[A-Za-z]{1,8}(-[A-Za-z0-9]{1,8})*$", RegexOptions.Compiled);
            var subfolders = executable.EnumerateDirectories()
                .Where(dir => languageRegex.IsMatch(dir.Name))
                .ToArray();
            // With no matching folder, the combo is hidden and "en" is selected. Selecting it
            // fires the change handler, which overwrites any saved PreferredLanguage with "en".
            if (subfolders.Count() <= 0)
            {
                cmbLanguage.Visible = false;
                cmbLanguage.SelectedIndex = 0;
                return;
            }

            foreach (var subfolder in subfolders)
            {
                cmbLanguage.Items.Add(subfolder.Name);
            }

            // No saved preference means the default "en" is selected, and that gets saved through
            // the change handler.
            if (string.IsNullOrEmpty(SettingsManager.SettingsManagerInstance.MagoWebParameters.PreferredLanguage))
            {
                cmbLanguage.SelectedIndex = 0;
                return;
            }

            var existingIndex = -1;
            // Case-insensitive search, so a saved "IT" selects "it". A preference with no matching
            // folder falls back to index 0 in the last line, and the handler then replaces the
            // saved value with "en".
            for (var i = 0; i < cmbLanguage.Items.Count; i++)
            {

                if (string.Compare(cmbLanguage.Items[i] as string, SettingsManager.SettingsManagerInstance.MagoWebParameters.PreferredLanguage,
                    StringComparison.InvariantCultureIgnoreCase) != 0)
                {
                    continue;
                }
                existingIndex = i;
                break;
            }

            cmbLanguage.SelectedIndex = existingIndex >= 0 ? existingIndex : 0;
        }


        /// <summary>
        /// MagoWebManager reports start and end of work through this event. The flag only toggles
        /// the spinner and button enablement, because _installationState is left untouched.
        /// </summary>
        private void MagoWebManager_WorkingEvent(object sender, ProcessWorkingArgs e)
        {
            UpdateInterface(e.IsWorking);
        }

        /// <summary>
        /// Initialize is awaited before SetLanguageCombo because it guarantees that
        /// SettingsManager's MagoWebParameters is not null, and the language combo reads and writes
        /// PreferredLanguage on it.
        /// </summary>
        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            await Initialize();

            PrepareLogMenu();
            PrepareMagoWebMenu();
            SetLanguageCombo();

            // ReloadLog uses _logManager, which exists only if Initialize found an existing
            // workspace folder.
            if (_reloadLog)
            {
                ReloadLog();
            }
        }

        /// <summary>
        /// Runs before OnLoad, so the environment list and its saved selection are in place before
        /// Initialize starts.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            PopulateEnvironmentCombo();
        }

        /// <summary>
        /// Items are added before the change handler is attached, so filling the list triggers
        /// nothing.
        /// </summary>
        private void PopulateEnvironmentCombo()
        {
            foreach (var magoEnvironment in MagoEnvironments.Environments)
            {
                cmbMagoEnvironment.Items.Add(magoEnvironment);
            }

            cmbMagoEnvironment.DisplayMember = nameof(MagoEnvironment.EnvironmentName);
            // The next line selects the saved environment while _lastMagoEnvironment is still "".
            // As a result, the handler fires and loads that environment's settings through
            // ConfigManager.LoadSettings, unless the saved key is "" or matches no item.
            cmbMagoEnvironment.SelectedIndexChanged += cmbMagoEnvironment_SelectedIndexChanged;
            AssignMagoEnvironmentToCombo(SettingsManager.SettingsManagerInstance.LastMagoEnvironment);
            _lastMagoEnvironment = SettingsManager.SettingsManagerInstance.LastMagoEnvironment;
        }

        /// <summary>
        /// Assigns the MagoEnvironment to the combobox
        /// </summary>
        /// <param name="currentMagoEnvironment"></param>
        private void AssignMagoEnvironmentToCombo(string currentMagoEnvironment)
        {
            // Linear search over the combo items for the first MagoEnvironment whose key matches.
            var existingIndex = -1;
            for (var i = 0; i < cmbMagoEnvironment.Items.Count; i++)
            {
                // Matched by the saved Environment key, ignoring case. With no match, the selection
                // is left as it is.
                if (!(cmbMagoEnvironment.Items[i] is MagoEnvironment magoEnvironment)
                    || string.Compare(magoEnvironment.Environment, currentMagoEnvironment, StringComparison.InvariantCultureIgnoreCase) != 0)
                {
                    continue;
                }
                existingIndex = i;
                break;
            }

            if (existingIndex < 0)
            {
                return;
            }

            cmbMagoEnvironment.SelectedIndex = existingIndex;
        }

        /// <summary>
        /// Besides storing the state, it refreshes the UI as not working, which also hides the
        /// spinner.
        /// </summary>
        private void SetState(InstallationStates state)
        {
            _installationState = state;

            UpdateInterface(false);
        }

        /// <summary>
        /// Writes the shared configuration object back and blanks ProvisioningPassword before every
        /// save.
        /// </summary>
        private void SaveSettings()
        {
            SettingsManager.SettingsManagerInstance.MagoWebParameters = _magoWebConfiguration;
            SettingsManager.SettingsManagerInstance.ProvisioningPassword = "";
            SettingsManager.SettingsManagerInstance.Save();
        }

        /// <summary>
        /// Settings are saved before the base closing logic runs. The static LogToOutput handler is
        /// then removed so the event no longer calls into this form.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            SaveSettings();

            base.OnClosing(e);

            LogManager.LogToOutput -= LogManager_LogToOutput;
        }

        /// <summary>
        /// The log handler is attached first so that output from the prerequisite script already
        /// reaches the log box.
        /// </summary>
        private async Task Initialize()
        {
            LogManager.LogToOutput += LogManager_LogToOutput;
            PrerequisitesManager.DetectUacStatus();

            // On first run there is no stored configuration. The new object is stored in settings
            // so that the settings and _magoWebConfiguration share it.
            if (SettingsManager.SettingsManagerInstance.MagoWebParameters == null)
            {
                SettingsManager.SettingsManagerInstance.MagoWebParameters = new MagoWebConfiguration();
            }

            _magoWebConfiguration = SettingsManager.SettingsManagerInstance.MagoWebParameters;

            try
            {
                // The && short-circuits, so the script runs only while the flag is false. The flag
                // is set only when the script reports success, so a failed run is tried again on
                // the next start.
                if (!SettingsManager.SettingsManagerInstance.PrerequisiteAlreadyChecked &&
                    await InstallPrerequisites())
                {
                    SettingsManager.SettingsManagerInstance.PrerequisiteAlreadyChecked = true;
                    SaveSettings();
                }

                // A missing or deleted workspace folder leaves the form in the None state, where
                // only install and recover are offered.
                if (_magoWebConfiguration == null || !Directory.Exists(_magoWebConfiguration.WorkspaceFolder))
                {
                    SetState(InstallationStates.None);
                    return;
                }

                txtPath.Text = _magoWebConfiguration.WorkspaceFolder;
                SetState(InstallationStates.Installed);
                // State is set before PostInitialize, and both run synchronously, so the
                // Installed-only controls never run ahead of the managers they use.
                PostInitialize();              
            }
            catch (Exception ex)
            {
                // Initialization errors are logged rather than rethrown. The finally block then
                // clears the busy indicator either way.
                LogManager.LogMessage(string.Format(Installer.ExceptionDuringInitialize, ex.Message), "", LogMessageType.Error, "");
            }
            finally
            {
                UpdateInterface(false);
            }
        }

        /// <summary>
        /// Initializes the objects that depends on the installation folder
        /// </summary>
        private void PostInitialize()
        {
            _logManager = new LogManager(_magoWebConfiguration.WorkspaceFolder);
            _magoWebConfigManager = new MagoWebConfigManager(_magoWebConfiguration.WorkspaceFolder, "release");
            _magoWebParameters = _magoWebConfigManager.GetMagoWebParameters();
        }

        /// <summary>
        /// Runs two PowerShell commands from the executable's folder. The first sets the
        /// RemoteSigned policy for the current user, and its result is ignored. The second runs
        /// install_prerequisites.ps1 under a Bypass policy, and its result is returned. Any
        /// exception is logged and turned into false.
        /// </summary>
        public async Task<bool> InstallPrerequisites()
        {
            UpdateInterface(true);
            using (new WindowStateManagement("", "Installing prerequisites"))
            {
                // The scripts are looked up next to the executing assembly, so they must ship in
                // the same folder.
                var executingLocation = new DirectoryInfo(Assembly.GetExecutingAssembly().Location).Parent.FullName;
                try
                {
                    var process = new ProcessUtility("");
                    var startInfo = new ProcessStartInfo("powershell.exe",
                         "Set-ExecutionPolicy RemoteSigned -scope CurrentUser");
                    await process.ProcessRequestAsync(startInfo, executingLocation, false, "", false);

                    process = new ProcessUtility("");
                    startInfo = new ProcessStartInfo("powershell.exe",
                        "-ExecutionPolicy Bypass -File install_prerequisites.ps1");
                    return await process.ProcessRequestAsync(startInfo, executingLocation, false, "", false);
                }
                catch (Exception ex)
                {
                    LogManager.LogMessage(string.Format(Installer.ExceptionDuringInstallPrerequisites, ex.Message), executingLocation, LogMessageType.Error, "");
                    return false;
                }
                finally
                {
                    UpdateInterface(false);
                }
            }
        }

        /// <summary>
        /// Uses the stored provisioning credentials if they are valid; otherwise it prompts for
        /// them. A cancelled or invalid prompt shows a message and stops before the subscriptions
        /// window opens.
        /// </summary>
        private void ManageSubscriptions()
        {
            if(!ConsoleCredentialsManager.AreCredentialsValid)
            {
				var credentials = CredentialsFormManager.AskForCredentials(this);

				if (credentials == null ||
                    !credentials.Valid)
                {
                    MessageBox.Show(Installer.PleaseInsertProvisioningCredentialsFirst_);
                    return;
                }
            }

            // Refreshes the UI so the login button shows the account name after a successful
            // prompt.
            UpdateInterface(false);

			var subscriptionsForm = new ManageSubscriptionsWeb(_magoWebParameters, _magoWebConfiguration.WorkspaceFolder);
            subscriptionsForm.ShowDialog(this);
        }

        /// <summary>
        /// Runs install_dotnetef.ps1 from the executable's folder. Every caller in this class
        /// awaits it but ignores the returned result.
        /// </summary>
        private async Task<bool> VerifyDotnetEfPrerequisites()
        {
            var executingLocation = new DirectoryInfo(Assembly.GetExecutingAssembly().Location).Parent.FullName;
            var process = new ProcessUtility("");
            var startInfo = new ProcessStartInfo("powershell.exe",
                    "-ExecutionPolicy Bypass -File install_dotnetef.ps1");
            return await process.ProcessRequestAsync(startInfo, executingLocation, false, "", false);
        }

        /// <summary>
        /// Starts the configuration form
        /// </summary>
        private bool ConfigureMago()
        {
            ConfigureMagoWeb configureMago = new ConfigureMagoWeb(_magoWebParameters, _magoWebConfiguration.WorkspaceFolder);

            return configureMago.ShowDialog(this) == DialogResult.OK;
        }

        /// <summary>
        /// Toggles the session. Without valid credentials it prompts for them; otherwise it logs
        /// out. The caller refreshes the button text afterwards.
        /// </summary>
        private void LoginLogout()
        {
            if (ConsoleCredentialsManager.Credentials == null ||
                !ConsoleCredentialsManager.Credentials.Valid)
            {
                CredentialsFormManager.AskForCredentials(this);
                return;
            }

            ConsoleCredentialsManager.Logout();
        }

        /// <summary>
        /// Visibility depends only on _installationState. In the Installed state the provisioning,
        /// others, configure, uninstall, service and path controls are shown, and the recover
        /// button is hidden; None does the opposite. Enablement depends only on isWorking.
        /// </summary>
        private void UpdateInterface(bool isWorking)
        {
            // Shows "Login" when credentials are null or invalid; otherwise it shows "Logout"
            // followed by the account name in brackets.
            btnLoginLogoutprov.Text = ConsoleCredentialsManager.Credentials == null || !ConsoleCredentialsManager.Credentials.Valid
                ? "Login" : $"Logout ({ConsoleCredentialsManager.Credentials?.AccountName})";
            btnLoginLogoutprov.Icon = ConsoleCredentialsManager.Credentials == null || !ConsoleCredentialsManager.Credentials.Valid
                ? PolpenLibraryResources.icona_login : PolpenLibraryResources.icona_logout;
			btnAdd.Text = (_installationState == InstallationStates.Installed) ? Installer.UpdateMagoWeb : Installer.InstallMagoWeb;
            loadingPicture.Visible = isWorking;
            gbProvisioning.Visible = _installationState == InstallationStates.Installed;
            gbOthers.Visible = _installationState == InstallationStates.Installed;
            BtnConfigureParameters.Visible = _installationState == InstallationStates.Installed;
            BtnUninstallMagoWeb.Visible = _installationState == InstallationStates.Installed;
            BtnManageService.Visible = _installationState == InstallationStates.Installed;
            lblText.Visible = _installationState == InstallationStates.Installed;
            txtPath.Visible =  _installationState == InstallationStates.Installed;
            BtnAddExisting.Visible = _installationState == InstallationStates.None;
            btnAdd.Enabled = !isWorking;
            BtnUninstallMagoWeb.Enabled = !isWorking;
            btnInstallP.Enabled = !isWorking;
            btnLoginLogoutprov.Enabled = !isWorking;
            BtnConfigureParameters.Enabled = !isWorking;
            BtnAddExisting.Enabled = !isWorking;
            BtnManageService.Enabled = !isWorking;
            btnLoginLogoutprov.Enabled = !isWorking;
            btnOpenLogFolder.Enabled = !isWorking;
            btnMagoWeb.Enabled = !isWorking;
            btnManageSubscriptions.Enabled = !isWorking;
        }

        /// <summary>
        /// Starts the MagoWeb Diagnostics
        /// </summary>
        private async void RunDiagnostic()
        {
            var result = await MagoWebManager.RunDiagnostics(_magoWebConfiguration?.WorkspaceFolder, null);

            LogManager.LogMessage(Installer.DiagnosticCompleted + (result ? Installer.Successfully : Installer.DetectedSomeErrors),
                _magoWebConfiguration.WorkspaceFolder,
                result ? LogMessageType.Success : LogMessageType.Error, "");
        }

        /// <summary>
        /// Every message from the static LogManager is mirrored into the on-screen log box. Before
        /// any configuration exists, the folder passed is null.
        /// </summary>
        private void LogManager_LogToOutput(object sender, LogMessageToOutputEventArgs e)
        {
            logger.LogOutput(e, _magoWebConfiguration?.WorkspaceFolder);
        }

        /// <summary>
        /// Setting DialogResult closes the form when it was shown modally.
        /// </summary>
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Handles the data insertion of the provisioning user and password
        /// </summary>
        private void BtnInsertProvisioningCredentials_Click(object sender, EventArgs e)
        {
            var credentials = CredentialsFormManager.AskForCredentials(this);

            if (credentials == null ||
                !credentials.Valid)
            {
                return;
            }

            UpdateInterface(false);
        }

        /// <summary>
        /// Removes the provisioning credentials
        /// </summary>
        private void BtnLogout_Click(object sender, EventArgs e)
        {
			ConsoleCredentialsManager.Logout();

            UpdateInterface(false);
        }

        /// <summary>
        /// Re-reads the parameters so the dialog shows the file's current values. On OK, it runs
        /// the dotnet-ef script, removes the services while keeping Postgres and RabbitMQ, and
        /// reinstalls them. It does not check any of these results or set the busy state.
        /// </summary>
        private async void BtnConfigureParameters_Click(object sender, EventArgs e)
        {
            // Refresh the parameters
            _magoWebParameters = _magoWebConfigManager.GetMagoWebParameters();
            if (ConfigureMago())
            {
                await VerifyDotnetEfPrerequisites();
				await MagoWebManager.UninstallAll(_magoWebConfiguration.WorkspaceFolder, false, false);
                await MagoWebManager.InstallServices(_magoWebConfiguration);
            }
        }

        /// <summary>
        /// Starts the detection of the parameters, asks the user to insert missing values, 
        /// then creates the configuration files. Then installs the applications on the system
        /// </summary>
        /// <returns></returns>
        private async Task<bool> InstallMagoWeb()
        {
            try
            {
                var installMago = new InstallMagoWeb(_magoWebConfiguration);

                if (installMago.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }

                PostInitialize();
                SaveSettings();

                var ok = ConfigureMago();

                if (!ok)
                {
                    return false;
                }

                await VerifyDotnetEfPrerequisites();
                UpdateInterface(true);
                ok = await MagoWebManager.InstallServices(_magoWebConfiguration);

                if (!ok)
                {
                    return false;
                }
                SetState(InstallationStates.Installed);
                txtPath.Text = _magoWebConfiguration.WorkspaceFolder;
                return ok;
            }
            finally
            {
                UpdateInterface(false);
            }
        }

       /// <summary>
       /// Nothing before the try block refreshes the UI. The early returns happen before any busy
       /// state is set.
       /// </summary>
       private async Task<bool> UpdateMagoWeb()
        {
            var updateMago = new UpdateMagoWeb(_magoWebConfiguration);
            if(updateMago.ShowDialog() != DialogResult.OK)
            {
                return false;
            }

            LogManager.LogMessage(Installer.UninstallingPreviuousVersion,
                            _magoWebConfiguration.WorkspaceFolder,
                            LogMessageType.Success, "");

            // When the user keeps the existing configuration, ok stays true and the configuration
            // dialog is skipped.
            bool ok = true;
            // The configuration has not been updated, so we need to ask the user
            // for the configuration
            if (!updateMago.UseExistingConfiguration)
            {
                ok = ConfigureMago();
            }

            if (!ok)
            {
                return false;
            }

            await VerifyDotnetEfPrerequisites();

            try
            {
                PostInitialize();
                SaveSettings();

                // PostInitialize sets the _magoWebParameters to the one associated to the installation,
                // that is appsettings.Release.json as configuration files
                LogManager.LogMessage(Installer.RecoveringPreviuosConfiguration,
                        _magoWebConfiguration.WorkspaceFolder,
                        LogMessageType.Success, "");

                // This works from release application folder
                var manager = new MagoWebConfigManager(_magoWebConfiguration.WorkspaceFolder, "release");
                // The _magoWebParameters is the parameters associated with the old version
                // the "true" is to force the update
                ok = manager.GenerateConfigFiles(_magoWebParameters, true);

                LogManager.LogMessage(Installer.ConfigurationFilesUpdated,
                                        _magoWebConfiguration.WorkspaceFolder,
                                        LogMessageType.Success, "");

				await MagoWebManager.UninstallAll(_magoWebConfiguration.WorkspaceFolder, false, false);
                // The single & evaluates both sides, so services are reinstalled even if
                // GenerateConfigFiles failed. For example, false & true gives false, so the state
                // and path box are not updated.
                ok = ok & await MagoWebManager.InstallServices(_magoWebConfiguration);

                if (ok)
                {
                    SetState(InstallationStates.Installed);
                    txtPath.Text = _magoWebConfiguration.WorkspaceFolder;
                }

                return ok;
            }
            finally
            {
                UpdateInterface(false);
            }
        }


        /// <summary>
        /// The button's meaning follows the state: None runs a fresh install, and any other state
        /// runs an update. The install result is not checked before the restart test below.
        /// </summary>
        private async void BtnAdd_Click(object sender, EventArgs e)
        {
            if(_installationState == InstallationStates.None)
            {
                await InstallMagoWeb();
                
                bool existRabbitInScoop = await Utility.ExistAppInScoop("rabbitmq");
                bool existPostgreInScoop = await Utility.ExistAppInScoop("postgresql");

                // MagoWentOnline uses RABBITMQ_SERVER and PG_LIB_DIR
                var rabbitmqServerEnvVariable = Environment.GetEnvironmentVariable("RABBITMQ_SERVER");
                var postgreLibEnvVariable = Environment.GetEnvironmentVariable("PG_LIB_DIR");
                            
                // && binds tighter than ||. A restart is offered when RabbitMQ is installed
                // through Scoop but RABBITMQ_SERVER is not visible to this process, or when
                // PostgreSQL is installed through Scoop but PG_LIB_DIR is not visible. A running
                // process keeps the environment block it started with.
                if (string.IsNullOrEmpty(rabbitmqServerEnvVariable) && existRabbitInScoop ||
                    string.IsNullOrEmpty(postgreLibEnvVariable) && existPostgreInScoop)
                {
                    LogManager.LogMessage(Installer.RequireRestart,
                        _magoWebConfiguration.WorkspaceFolder,
                        LogMessageType.Info, "");

                    var result = MessageBox.Show(Installer.RequireRestart, Installer.Warning, MessageBoxButtons.YesNo,MessageBoxIcon.Exclamation);
                    if (result == DialogResult.Yes)
                    {
                        // The new elevated instance gets "--reloadLog", which ApplyArgs turns into
                        // _reloadLog, so it appends the previous log on load.
                        Utility.RunAsAdministrator("--reloadLog");
                        Application.Exit();
                        return;
                    }
                    else
                    {
                         LogManager.LogMessage(Installer.RestartIgnored,
                        _magoWebConfiguration.WorkspaceFolder,
                        LogMessageType.Info, "");
                    }
                }
                return;
            }
             await UpdateMagoWeb();
        }

        #endregion

        #region Log management methods
        /// <summary>
        /// Builds the eight-item MagoWeb dropdown; each item calls a single helper. The items read
        /// _magoWebParameters or the workspace folder, and the button sits in gbOthers, which is
        /// visible only in the Installed state.
        /// </summary>
        public void PrepareMagoWebMenu()
        {
            btnMagoWeb.Menu = WinUtilities.CreateDefaultContextMenuStrip();
            btnMagoWeb.ShowArrow = true;

            var mLogOpenMagoWeb = WinUtilities.CreateDefaultMenuItem();
            mLogOpenMagoWeb.Name = "OpenMagoWebClient";
            mLogOpenMagoWeb.Text = Installer.OpenClient;
            mLogOpenMagoWeb.Click += OpenClient_Click;
            btnMagoWeb.Menu.Items.Add(mLogOpenMagoWeb);

            var mLogOpenEspClient = WinUtilities.CreateDefaultMenuItem();
            mLogOpenEspClient.Name = "openEspClient";
            mLogOpenEspClient.Text = Installer.OpenEspClient;
            mLogOpenEspClient.Click += OpenEspClient_Click;
            btnMagoWeb.Menu.Items.Add(mLogOpenEspClient);

            var mLogOpenMagoWebLogFolder = WinUtilities.CreateDefaultMenuItem();
            mLogOpenMagoWebLogFolder.Name = "OpenMagoWebLogFolder";
            mLogOpenMagoWebLogFolder.Text = Installer.OpenLogFolder;
            mLogOpenMagoWebLogFolder.Click += OpenLogFolder_Click;
            btnMagoWeb.Menu.Items.Add(mLogOpenMagoWebLogFolder);

            var mLogOpenMagoGrafanaDashBoard = WinUtilities.CreateDefaultMenuItem();
            mLogOpenMagoGrafanaDashBoard.Name = "openGrafanaDashboard";
            mLogOpenMagoGrafanaDashBoard.Text = Installer.OpenGrafanaDashboard;
            mLogOpenMagoGrafanaDashBoard.Click += OpenGrafanaDashboard_Click;
            btnMagoWeb.Menu.Items.Add(mLogOpenMagoGrafanaDashBoard);

            var mLogOpenMagoWebMainFolder = WinUtilities.CreateDefaultMenuItem();
            mLogOpenMagoWebMainFolder.Name = "OpenMagoWebMainFolder";
            mLogOpenMagoWebMainFolder.Text = Installer.OpenMainFolder;
            mLogOpenMagoWebMainFolder.Click += OpenMainFolder_Click;
            btnMagoWeb.Menu.Items.Add(mLogOpenMagoWebMainFolder);

            var mLogOpenMagoWebTemporaryFolder = WinUtilities.CreateDefaultMenuItem();
            mLogOpenMagoWebTemporaryFolder.Name = "OpenMagoWebTemporaryFolder";
            mLogOpenMagoWebTemporaryFolder.Text = Installer.OpenTemporaryStorageFolder;
            mLogOpenMagoWebTemporaryFolder.Click += OpenTemporaryFolder_Click;
            btnMagoWeb.Menu.Items.Add(mLogOpenMagoWebTemporaryFolder);

            var mLogOpenMagoWebPowershellConsole = WinUtilities.CreateDefaultMenuItem();
            mLogOpenMagoWebPowershellConsole.Name = "OpenPowershellOnScriptFolder";
            mLogOpenMagoWebPowershellConsole.Text = Installer.OpenPowershellOnScriptFolder;
            mLogOpenMagoWebPowershellConsole.Click += OpenPowershellOnScriptFolder_Click;
            btnMagoWeb.Menu.Items.Add(mLogOpenMagoWebPowershellConsole);

            var mLogRunDiagnostic = WinUtilities.CreateDefaultMenuItem();
            mLogRunDiagnostic.Name = "RunDiagnostic";
            mLogRunDiagnostic.Text = Installer.RunDiagnostic;
            mLogRunDiagnostic.Click += RunDiagnostic_Click;
            btnMagoWeb.Menu.Items.Add(mLogRunDiagnostic);
        }

        private void OpenGrafanaDashboard_Click(object sender, EventArgs e)
        {
            OpenGrafanaClient();
        }

        private void OpenEspClient_Click(object sender, EventArgs e)
        {
            OpenEspClient();
        }

        private void OpenPowershellOnScriptFolder_Click(object sender, EventArgs e)
        {
            OpenPowershellOnScriptFolder();
        }

        /// <summary>
        /// Starts PowerShell in &lt;workspace&gt;\Standard\MagoWebScripts. The returned task is not
        /// awaited, so the method returns at once.
        /// </summary>
        private void OpenPowershellOnScriptFolder()
        {
            var powershellPathFolder = Path.Combine(_magoWebConfiguration.WorkspaceFolder, "Standard", "MagoWebScripts");
            var startInfo = new ProcessStartInfo("powershell.exe");
            var util = new ProcessUtility(_magoWebConfiguration.WorkspaceFolder);
            util.ProcessRequestAsync(startInfo, powershellPathFolder, true, "", false);
        }

        private void RunDiagnostic_Click(object sender, EventArgs e)
        {
            RunDiagnostic();
        }

        private void OpenClient_Click(object sender, EventArgs e)
        {
            OpenClient();
        }

        private void OpenTemporaryFolder_Click(object sender, EventArgs e)
        {
            OpenMagoWebTemporaryFolder();
        }

        private void OpenMainFolder_Click(object sender, EventArgs e)
        {
            OpenMagoWebMainFolder();
        }

        private void OpenLogFolder_Click(object sender, EventArgs e)
        {
            OpenMagoWebLogFolder();
        }

        /// <summary>
        /// Builds the two-item log dropdown: open the log folder, and clear the log.
        /// </summary>
        private void PrepareLogMenu()
        {
            btnOpenLogFolder.Menu = WinUtilities.CreateDefaultContextMenuStrip();
            btnOpenLogFolder.ShowArrow = true;

            var mLogOpenLogFolder = WinUtilities.CreateDefaultMenuItem();
            mLogOpenLogFolder.Name = "OpenLogFolder";
            mLogOpenLogFolder.Text = Installer.OpenLogFolder;
            mLogOpenLogFolder.Click += TbOpenLogFolder_Click;
            btnOpenLogFolder.Menu.Items.Add(mLogOpenLogFolder);

            var mLogClearLog = WinUtilities.CreateDefaultMenuItem();
            mLogClearLog.Name = "Clearlog";
            mLogClearLog.Text = Installer.ClearLog;
            mLogClearLog.Click += TbClearLog_Click;
            btnOpenLogFolder.Menu.Items.Add(mLogClearLog);
        }

        private void TbClearLog_Click(object sender, EventArgs e)
        {
            // Clears the log through _logManager and empties the on-screen box as well.
            _logManager.ClearLog();
            logger.Clear();
        }

        private void TbOpenLogFolder_Click(object sender, EventArgs e)
        {
            _logManager.OpenLogFolder();
        }


        /// <summary>
        /// The dialog decides whether Postgres and RabbitMQ are removed too. If UninstallAll
        /// reports failure, state and settings are left as they were.
        /// </summary>
        private async void BtnUninstall_Click(object sender, EventArgs e)
        {
            var uninstallMago = new UninstallMagoWeb();

            if (uninstallMago.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            var uninstallPostgres = uninstallMago.UninstallPostgres;
            var uninstallRabbit = uninstallMago.UninstallRabbit;

            if (!await MagoWebManager.UninstallAll(_magoWebConfiguration.WorkspaceFolder, uninstallPostgres, uninstallRabbit))
            {
                return;
            }

            SetState(InstallationStates.None);
            // The chained assignment empties WorkspaceFolder first and then shows the same "" in
            // the path box. Saving it means the next start finds no folder and begins in the None
            // state.
            txtPath.Text = _magoWebConfiguration.WorkspaceFolder = "";
            SaveSettings();
        }

        /// <summary>
        /// Writes the current on-screen log lines through _logManager. The ?. skips this while no
        /// workspace is known.
        /// </summary>
        private void WindowStateManagement_ProcedureCompleted(object sender, WindowStateManagementEventArgs e)
        {
            _logManager?.GenerateLog(logger.Lines);
        }

        private void BtnManageSubscriptions_Click(object sender, EventArgs e)
        {
            ManageSubscriptions();
        }

        private void btnLoginLogout_Click(object sender, EventArgs e)
        {
            LoginLogout();
            UpdateInterface(false);
        }

        /// <summary>
        /// Recovers an installation already on disk. Everything is inside try, so each early return
        /// still clears the busy state in finally.
        /// </summary>
        private async void BtnAddExisting_Click(object sender, EventArgs e)
        {
            try
            {
                var existingMago = new AddExistingMagoWeb(_magoWebConfiguration);
                if (existingMago.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                bool ok = true;

                PostInitialize();
                SaveSettings();

                var parametersFileName = MagoWebPathFinder.GetAppSettingsFileFullPath(_magoWebConfiguration.WorkspaceFolder);
                // The configuration dialog opens if the user declined the existing configuration,
                // or if the appsettings file is missing even though reuse was chosen.
                if (!existingMago.UseExistingConfiguration ||
                     !File.Exists(parametersFileName))
                {
                    ok = ConfigureMago();
                }

                if (!ok)
                {
                    return;
                }

                await VerifyDotnetEfPrerequisites();

                UpdateInterface(true);
                // ok is always true here because of the earlier return, so this amounts to the
                // InstallServices result. The path box is filled even when that fails.
                ok = ok && await MagoWebManager.InstallServices(_magoWebConfiguration);
                if (ok)
                {
                    SetState(InstallationStates.Installed);
                }
                txtPath.Text = _magoWebConfiguration.WorkspaceFolder;
            }
            finally
            {
                UpdateInterface(false);
            }
        }

        /// <summary>
        /// Opens the URL through the shell's default handler. Any exception is swallowed, so a
        /// failure shows nothing.
        /// </summary>
        private void OpenUrl(string url)
        {
            try
            {
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true, Verb = "open" });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Path.Combine returns the second argument unchanged when it is rooted, so an absolute
        /// parameter such as "D:\logs" opens as is, while "logs" becomes &lt;workspace&gt;\logs.
        /// The task is not awaited.
        /// </summary>
        private void OpenMagoWebSubfolder(string subfolderPath)
        {
            var util = new ProcessUtility(_magoWebConfiguration.WorkspaceFolder);
            var folderToOpen = Path.Combine(_magoWebConfiguration.WorkspaceFolder, subfolderPath);
            util.ProcessRequestAsync(new ProcessStartInfo("explorer.exe", folderToOpen), "", false, "");
        }

        private void OpenMagoWebMainFolder()
        {
            var util = new ProcessUtility(_magoWebConfiguration.WorkspaceFolder);
            util.ProcessRequestAsync(new ProcessStartInfo("explorer.exe", _magoWebConfiguration.WorkspaceFolder), "", false, "");
        }

        /// <summary>
        /// The lookup is case-sensitive. When the parameter is missing, folder?.Value is null,
        /// Directory.Exists(null) is false, and nothing opens.
        /// </summary>
        public void OpenMagoWebLogFolder()
        {
            var folder = _magoWebParameters.MagoWebParameters.Find(m => string.Compare(m.Name, MagoWebConsts.logFolderName,
                StringComparison.InvariantCulture) == 0);

            if (!Directory.Exists(folder?.Value))
            {
                return;
            }

            OpenMagoWebSubfolder(folder?.Value);
        }

        /// <summary>
        /// Same lookup and existence check as the log folder, using the storage-folder parameter
        /// name.
        /// </summary>
        private void OpenMagoWebTemporaryFolder()
        {
            var folder = _magoWebParameters.MagoWebParameters.Find(m => string.Compare(m.Name, MagoWebConsts.storageFolderName,
                StringComparison.InvariantCulture) == 0);

            if (!Directory.Exists(folder?.Value))
            {
                return;
            }

            OpenMagoWebSubfolder(folder?.Value);
        }

        private void OpenClient()
        {
            string baseUrl = GetBaseUrl();
            baseUrl += "/fe/";
            OpenUrl(baseUrl);
        }

        private string GetBaseUrl() {
            var hostNameParameter = _magoWebParameters.MagoWebParameters.Find(m => string.Compare(m.Name, MagoWebConsts.magoWebHost,
                StringComparison.InvariantCulture) == 0);

            var httpsSecureParameter = _magoWebParameters.MagoWebParameters.Find(m => string.Compare(m.Name, MagoWebConsts.magoWebSecure,
                StringComparison.InvariantCulture) == 0);

            var httpPortParameter = _magoWebParameters.MagoWebParameters.Find(m => string.Compare(m.Name, MagoWebConsts.magoWebHttpPort,
                StringComparison.InvariantCulture) == 0);

            var httpsPortParameter = _magoWebParameters.MagoWebParameters.Find(m => string.Compare(m.Name, MagoWebConsts.magoWebHttpsPort,
                StringComparison.InvariantCulture) == 0);

            bool.TryParse(httpsSecureParameter?.Value, out var useHttpsSecure);
            int.TryParse(httpPortParameter?.Value, out var httpPort);
            int.TryParse(httpsPortParameter?.Value, out var httpsPort);

            return (useHttpsSecure ? "https://" : "http://") + hostNameParameter.Value +
                      (useHttpsSecure ? $":{httpsPort}" : $":{httpPort}");
        }


        private void OpenEspClient()
        {
            string baseUrl = GetBaseUrl();
            baseUrl += "/espfrontend/";
            OpenUrl(baseUrl);
        }

        /// <summary>
        /// Opens the Grafana log viewer dashboard
        /// </summary>
        private void OpenGrafanaClient()
        {
            var grafanaDashboardPort = _magoWebParameters.MagoWebParameters.Find(m => string.Compare(m.Name, MagoWebConsts.grafanaPort,
                StringComparison.InvariantCulture) == 0);

            var url = "http://localhost:" + grafanaDashboardPort.Value + "/d/Vo3oozYMk/log-viewer?orgId=1";
            OpenUrl(url);
        }
        #endregion


        /// <summary>
        /// Ignores items that are not environments and reselection of the same key. Otherwise it
        /// saves the key and loads settings by the environment's display name, not by its key.
        /// </summary>
        private void cmbMagoEnvironment_SelectedIndexChanged(object sender, EventArgs e)
        {
            var magoEnvironment = cmbMagoEnvironment.SelectedItem as MagoEnvironment;

            if (magoEnvironment == null
                || _lastMagoEnvironment == magoEnvironment.Environment)
            {
                return;
            }

            SettingsManager.SettingsManagerInstance.LastMagoEnvironment =
                _lastMagoEnvironment = magoEnvironment.Environment;
            ConfigManager.LoadSettings(magoEnvironment.EnvironmentName);
        }

        /// <summary>
        /// Opens the PDF in the preferred language. A failure to start it is logged under the
        /// workspace folder instead of being thrown.
        /// </summary>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            var language = SettingsManager.SettingsManagerInstance.MagoWebParameters.PreferredLanguage;
            var helpFile = GetHelpFileFullName(language);

            try
            {
                Process.Start(helpFile);
            }
            catch (Exception exception)
            {
                LogManager.LogException(exception, "Help Exception",
                            _magoWebConfiguration.WorkspaceFolder);
            }
        }

        /// <summary>
        /// For language "it", this returns Magoweb.it.pdf when that file exists next to the
        /// assembly; otherwise it returns Magoweb.en.pdf, whose existence is not checked. A null
        /// language gives "Magoweb..pdf", which is not found, so it falls back to English.
        /// </summary>
        private string GetHelpFileFullName(string language)
        {
            var defaultHelpFile = "Magoweb.en.pdf";
            var localizedHelpFile = "Magoweb." + language + ".pdf";
            var currentPath = new DirectoryInfo(Assembly.GetExecutingAssembly().Location).Parent.FullName;
            var localizedHelpFileFullName = Path.Combine(currentPath, localizedHelpFile);
            if (File.Exists(localizedHelpFileFullName))
            {
                return localizedHelpFileFullName;
            }
            return Path.Combine(currentPath, defaultHelpFile);
        }

        /// <summary>
        /// Opens the services status window modally over this form.
        /// </summary>
        private void BtnManageService_Click(object sender, EventArgs e)
        {
            var statusForm = new MagoWebServicesStatus();
            statusForm.ShowDialog(this);
        }

        /// <summary>
        /// Matches "--reloadLog" exactly and case-sensitively, so "--reloadlog" is ignored. Other
        /// arguments are skipped.
        /// </summary>
        internal void ApplyArgs(string[] args)
        {
            if (args.Length == 0)
            {
                return;
            }
            for (var i = 0; i < args.Length; i++)
            {
                var arg = args[i];
                if (string.Compare("--reloadLog", arg, StringComparison.InvariantCulture) == 0)
                {
                    _reloadLog = true;
                }
            }
        }

        /// <summary>
        /// Appends the previous session's log text to the box and then logs the restart message.
        /// Failures are logged rather than thrown.
        /// </summary>
        private void ReloadLog()
        {
            try
            {
                var oldLog = _logManager.ReloadLog();
                if (!string.IsNullOrEmpty(oldLog))
                {
                    logger.AppendText(oldLog);
                }
                LogManager.LogMessage(Installer.ApplicationSuccessfullyRestarted, _magoWebConfiguration.WorkspaceFolder, LogMessageType.Success, "");
            }
            catch (Exception ex)
            {
                LogManager.LogException(ex, "Reloallog Exception",
                            _magoWebConfiguration.WorkspaceFolder);
            }
        }

        /// <summary>
        /// Re-reads resource strings after a culture change. BtnManageService.Text is assigned
        /// twice, and the later MonitorServicesStatus text is the one shown.
        /// </summary>
        protected override void LocalizeText()
        {
            base.LocalizeText();

            btnLoginLogoutprov.Text = ConsoleCredentialsManager.Credentials == null || !ConsoleCredentialsManager.Credentials.Valid
                ? "Login" : $"Logout ({ConsoleCredentialsManager.Credentials?.AccountName})";
            
            btnAdd.Text = _installationState == InstallationStates.Installed ? Installer.UpdateMagoWeb : Installer.InstallMagoWeb;
            BtnUninstallMagoWeb.Text = Installer.UninstallMagoweb;
            BtnAddExisting.Text = Installer.RecoverExistingInstallation;
            BtnManageService.Text = Installer.ManageServices;
            btnManageSubscriptions.Text = Installer.ManageSubscriptions;
            btnOpenLogFolder.Text = Installer.InstallerLogs;
            gbConfiguration.Text = Installer.Configuration;
            lblText.Text = Installer.CurrentlyInstalledOn;
            gbProvisioning.Text = Installer.Provisioning;
            gbOthers.Text = Installer.Others;
            BtnConfigureParameters.Text = Installer.ModifyInstallation;
            BtnManageService.Text = Installer.MonitorServicesStatus;
        }

        /// <summary>
        /// Saves the chosen culture, sets it as the process default for culture and UI culture,
        /// then relocalizes. It relies on SettingsManager's MagoWebParameters being non-null, which
        /// Initialize ensures before SetLanguageCombo selects anything.
        /// </summary>
        private void cmbLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            SettingsManager.SettingsManagerInstance.MagoWebParameters.PreferredLanguage = cmbLanguage.SelectedItem.ToString();
            SettingsManager.SettingsManagerInstance.Save();
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo(SettingsManager.SettingsManagerInstance.MagoWebParameters.PreferredLanguage);
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo(SettingsManager.SettingsManagerInstance.MagoWebParameters.PreferredLanguage);
            LocalizeText();
        }

        #region Designer

        /// <summary>
        /// Disposes the designer container and its components, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The language combo's change handler is wired here, so selections made
        /// in SetLanguageCombo reach it. The environment combo's handler is attached later in
        /// PopulateEnvironmentCombo.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var resources = new ComponentResourceManager(typeof(MagoWebManagerForm));
            this.toolTip1 = new ToolTip(this.components);
            this.btnOpenLogFolder = new MenuButton();
            this.gbProvisioning = new EnhancedGroupBox();
            this.btnLoginLogoutprov = new MenuButton();
            this.btnManageSubscriptions = new MaterialRaisedButton();
            this.logger = new EnhancedRichTextBox();
            this.GbManage = new EnhancedGroupBox();
            this.BtnManageService = new MenuButton();
            this.BtnUninstallMagoWeb = new MaterialRaisedButton();
            this.BtnConfigureParameters = new MaterialRaisedButton();
            this.btnInstallP = new MaterialRaisedButton();
            this.gbConfiguration = new EnhancedGroupBox();
            this.loadingPicture = new PictureBox();
            this.pictureBox1 = new PictureBox();
            this.BtnAddExisting = new MaterialRaisedButton();
            this.btnAdd = new MaterialRaisedButton();
            this.txtPath = new MaterialSingleLineTextField();
            this.lblText = new MaterialLabel();
            this.gbOthers = new EnhancedGroupBox();
            this.btnMagoWeb = new MenuButton();
            this.cmbMagoEnvironment = new ComboBox();
            this.cmbLanguage = new ComboBox();
            this.btnHelp = new MaterialRaisedButton();
            this.gbProvisioning.SuspendLayout();
            this.gbConfiguration.SuspendLayout();
            ((ISupportInitialize)this.loadingPicture).BeginInit();
            ((ISupportInitialize)this.pictureBox1).BeginInit();
            this.gbOthers.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOpenLogFolder
            // 
            this.btnOpenLogFolder.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnOpenLogFolder.BackColor = SystemColors.ControlLight;
            this.btnOpenLogFolder.BackgroundImageLayout = ImageLayout.None;
            this.btnOpenLogFolder.Depth = 0;
            this.btnOpenLogFolder.Font = new Font("Microsoft Sans Serif", 11F);
            this.btnOpenLogFolder.FontSize = 10;
            this.btnOpenLogFolder.Icon = null;
            this.btnOpenLogFolder.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnOpenLogFolder.Location = new Point(22, 80);
            this.btnOpenLogFolder.Margin = new Padding(4, 6, 4, 6);
            this.btnOpenLogFolder.MouseState = MouseState.HOVER;
            this.btnOpenLogFolder.Name = "btnOpenLogFolder";
            this.btnOpenLogFolder.Primary = true;
            this.btnOpenLogFolder.ShowArrow = false;
            this.btnOpenLogFolder.Size = new Size(272, 36);
            this.btnOpenLogFolder.TabIndex = 8;
            this.btnOpenLogFolder.Text = "Installer Logs";
            this.btnOpenLogFolder.TextAlign = ContentAlignment.MiddleRight;
            this.toolTip1.SetToolTip(this.btnOpenLogFolder, "Open Log Folder");
            this.btnOpenLogFolder.UseMediumFont = true;
            this.btnOpenLogFolder.UseVisualStyleBackColor = false;
            // 
            // gbProvisioning
            // 
            this.gbProvisioning.Controls.Add(this.btnLoginLogoutprov);
            this.gbProvisioning.Controls.Add(this.btnManageSubscriptions);
            this.gbProvisioning.ForeColor = Color.FromArgb(222, 0, 0, 0);
            this.gbProvisioning.Location = new Point(605, 68);
            this.gbProvisioning.Name = "gbProvisioning";
            this.gbProvisioning.Radious = 10;
            this.gbProvisioning.Size = new Size(315, 151);
            this.gbProvisioning.TabIndex = 38;
            this.gbProvisioning.TabStop = false;
            this.gbProvisioning.Text = "PROVISIONING";
            this.gbProvisioning.TitleBackColor = Color.FromArgb(31, 0, 0, 0);
            this.gbProvisioning.TitleFont = new Font("Microsoft Sans Serif", 9.25F);
            this.gbProvisioning.TitleForeColor = Color.FromArgb(64, 196, 255);
            this.gbProvisioning.TitleHatchStyle = System.Drawing.Drawing2D.HatchStyle.Percent05;
            // 
            // btnLoginLogoutprov
            // 
            this.btnLoginLogoutprov.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnLoginLogoutprov.Depth = 0;
            this.btnLoginLogoutprov.Font = new Font("Microsoft Sans Serif", 11F);
            this.btnLoginLogoutprov.FontSize = 10;
            this.btnLoginLogoutprov.Icon = (Image)resources.GetObject("btnLoginLogoutprov.Icon");
            this.btnLoginLogoutprov.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnLoginLogoutprov.Location = new Point(22, 36);
            this.btnLoginLogoutprov.Margin = new Padding(3, 4, 3, 4);
            this.btnLoginLogoutprov.MouseState = MouseState.HOVER;
            this.btnLoginLogoutprov.Name = "btnLoginLogoutprov";
            this.btnLoginLogoutprov.Primary = true;
            this.btnLoginLogoutprov.ShowArrow = false;
            this.btnLoginLogoutprov.Size = new Size(272, 36);
            this.btnLoginLogoutprov.TabIndex = 5;
            this.btnLoginLogoutprov.Text = "Login/Logout";
            this.btnLoginLogoutprov.UseMediumFont = true;
            this.btnLoginLogoutprov.Click += new EventHandler(this.btnLoginLogout_Click);
            // 
            // btnManageSubscriptions
            // 
            this.btnManageSubscriptions.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnManageSubscriptions.Depth = 0;
            this.btnManageSubscriptions.FontSize = 10;
            this.btnManageSubscriptions.Icon = (Image)resources.GetObject("btnManageSubscriptions.Icon");
            this.btnManageSubscriptions.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnManageSubscriptions.Location = new Point(22, 93);
            this.btnManageSubscriptions.Margin = new Padding(4, 6, 4, 6);
            this.btnManageSubscriptions.MouseState = MouseState.HOVER;
            this.btnManageSubscriptions.Name = "btnManageSubscriptions";
            this.btnManageSubscriptions.Primary = true;
            this.btnManageSubscriptions.Size = new Size(272, 36);
            this.btnManageSubscriptions.TabIndex = 6;
            this.btnManageSubscriptions.Text = "Manage subscriptions";
            this.btnManageSubscriptions.UseMediumFont = true;
            this.btnManageSubscriptions.UseVisualStyleBackColor = true;
            this.btnManageSubscriptions.Click += new EventHandler(this.BtnManageSubscriptions_Click);
            // 
            // logger
            // 
            this.logger.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.logger.BackColor = Color.WhiteSmoke;
            this.logger.Category = null;
            this.logger.Font = new Font("Microsoft Sans Serif", 11F);
            this.logger.HideSelection = false;
            this.logger.Location = new Point(12, 382);
            this.logger.Name = "logger";
            this.logger.ReadOnly = true;
            this.logger.Size = new Size(911, 209);
            this.logger.TabIndex = 52;
            this.logger.Text = "";
            this.logger.WordWrap = false;
            // 
            // GbManage
            // 
            this.GbManage.Location = new Point(0, 0);
            this.GbManage.Name = "GbManage";
            this.GbManage.Radious = 10;
            this.GbManage.Size = new Size(200, 100);
            this.GbManage.TabIndex = 0;
            this.GbManage.TabStop = false;
            this.GbManage.TitleBackColor = Color.FromArgb(31, 0, 0, 0);
            this.GbManage.TitleFont = new Font("Microsoft Sans Serif", 9.25F);
            this.GbManage.TitleForeColor = Color.FromArgb(64, 196, 255);
            this.GbManage.TitleHatchStyle = System.Drawing.Drawing2D.HatchStyle.Percent05;
            // 
            // BtnManageService
            // 
            this.BtnManageService.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.BtnManageService.Depth = 0;
            this.BtnManageService.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.BtnManageService.FontSize = 10;
            this.BtnManageService.Icon = (Image)resources.GetObject("BtnManageService.Icon");
            this.BtnManageService.ImageAlign = ContentAlignment.MiddleLeft;
            this.BtnManageService.Location = new Point(299, 146);
            this.BtnManageService.Margin = new Padding(4, 6, 4, 6);
            this.BtnManageService.MouseState = MouseState.HOVER;
            this.BtnManageService.Name = "BtnManageService";
            this.BtnManageService.Primary = true;
            this.BtnManageService.ShowArrow = false;
            this.BtnManageService.Size = new Size(272, 36);
            this.BtnManageService.TabIndex = 4;
            this.BtnManageService.Text = "MONITOR SERVICE STATUS";
            this.BtnManageService.TextAlign = ContentAlignment.MiddleLeft;
            this.BtnManageService.UseMediumFont = true;
            this.BtnManageService.UseVisualStyleBackColor = true;
            this.BtnManageService.Click += new EventHandler(this.BtnManageService_Click);
            // 
            // BtnUninstallMagoWeb
            // 
            this.BtnUninstallMagoWeb.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.BtnUninstallMagoWeb.Depth = 0;
            this.BtnUninstallMagoWeb.FontSize = 10;
            this.BtnUninstallMagoWeb.Icon = (Image)resources.GetObject("BtnUninstallMagoWeb.Icon");
            this.BtnUninstallMagoWeb.ImageAlign = ContentAlignment.MiddleLeft;
            this.BtnUninstallMagoWeb.Location = new Point(299, 190);
            this.BtnUninstallMagoWeb.Margin = new Padding(4, 6, 4, 6);
            this.BtnUninstallMagoWeb.MouseState = MouseState.HOVER;
            this.BtnUninstallMagoWeb.Name = "BtnUninstallMagoWeb";
            this.BtnUninstallMagoWeb.Primary = true;
            this.BtnUninstallMagoWeb.Size = new Size(272, 37);
            this.BtnUninstallMagoWeb.TabIndex = 3;
            this.BtnUninstallMagoWeb.Text = "Uninstall Magoweb";
            this.BtnUninstallMagoWeb.UseMediumFont = true;
            this.BtnUninstallMagoWeb.UseVisualStyleBackColor = true;
            this.BtnUninstallMagoWeb.Click += new EventHandler(this.BtnUninstall_Click);
            // 
            // BtnConfigureParameters
            // 
            this.BtnConfigureParameters.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.BtnConfigureParameters.Depth = 0;
            this.BtnConfigureParameters.FontSize = 10;
            this.BtnConfigureParameters.Icon = (Image)resources.GetObject("BtnConfigureParameters.Icon");
            this.BtnConfigureParameters.ImageAlign = ContentAlignment.MiddleLeft;
            this.BtnConfigureParameters.Location = new Point(299, 104);
            this.BtnConfigureParameters.Margin = new Padding(4, 6, 4, 6);
            this.BtnConfigureParameters.MouseState = MouseState.HOVER;
            this.BtnConfigureParameters.Name = "BtnConfigureParameters";
            this.BtnConfigureParameters.Primary = true;
            this.BtnConfigureParameters.Size = new Size(272, 34);
            this.BtnConfigureParameters.TabIndex = 31;
            this.BtnConfigureParameters.UseMediumFont = true;
            this.BtnConfigureParameters.UseVisualStyleBackColor = true;
            this.BtnConfigureParameters.Click += new EventHandler(this.BtnConfigureParameters_Click);
            // 
            // btnInstallP
            // 
            this.btnInstallP.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnInstallP.Depth = 0;
            this.btnInstallP.FontSize = 10;
            this.btnInstallP.Icon = null;
            this.btnInstallP.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnInstallP.Location = new Point(0, 0);
            this.btnInstallP.MouseState = MouseState.HOVER;
            this.btnInstallP.Name = "btnInstallP";
            this.btnInstallP.Primary = true;
            this.btnInstallP.Size = new Size(75, 23);
            this.btnInstallP.TabIndex = 0;
            this.btnInstallP.UseMediumFont = true;
            // 
            // gbConfiguration
            // 
            this.gbConfiguration.Controls.Add(this.btnHelp);
            this.gbConfiguration.Controls.Add(this.loadingPicture);
            this.gbConfiguration.Controls.Add(this.pictureBox1);
            this.gbConfiguration.Controls.Add(this.BtnAddExisting);
            this.gbConfiguration.Controls.Add(this.BtnManageService);
            this.gbConfiguration.Controls.Add(this.BtnUninstallMagoWeb);
            this.gbConfiguration.Controls.Add(this.BtnConfigureParameters);
            this.gbConfiguration.Controls.Add(this.btnAdd);
            this.gbConfiguration.Controls.Add(this.txtPath);
            this.gbConfiguration.Controls.Add(this.lblText);
            this.gbConfiguration.ForeColor = Color.FromArgb(222, 0, 0, 0);
            this.gbConfiguration.Location = new Point(12, 68);
            this.gbConfiguration.Name = "gbConfiguration";
            this.gbConfiguration.Radious = 10;
            this.gbConfiguration.Size = new Size(587, 303);
            this.gbConfiguration.TabIndex = 76;
            this.gbConfiguration.TabStop = false;
            this.gbConfiguration.Text = "CONFIGURATION";
            this.gbConfiguration.TitleBackColor = Color.FromArgb(31, 0, 0, 0);
            this.gbConfiguration.TitleFont = new Font("Microsoft Sans Serif", 9.25F);
            this.gbConfiguration.TitleForeColor = Color.FromArgb(64, 196, 255);
            this.gbConfiguration.TitleHatchStyle = System.Drawing.Drawing2D.HatchStyle.Percent05;
            // 
            // loadingPicture
            // 
            this.loadingPicture.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.loadingPicture.Image = (Image)resources.GetObject("loadingPicture.Image");
            this.loadingPicture.Location = new Point(245, 177);
            this.loadingPicture.Name = "loadingPicture";
            this.loadingPicture.Size = new Size(37, 37);
            this.loadingPicture.SizeMode = PictureBoxSizeMode.StretchImage;
            this.loadingPicture.TabIndex = 83;
            this.loadingPicture.TabStop = false;
            this.loadingPicture.Visible = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = (Image)resources.GetObject("pictureBox1.Image");
            this.pictureBox1.Location = new Point(15, 106);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(267, 57);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 78;
            this.pictureBox1.TabStop = false;
            // 
            // BtnAddExisting
            // 
            this.BtnAddExisting.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.BtnAddExisting.Depth = 0;
            this.BtnAddExisting.FontSize = 10;
            this.BtnAddExisting.Icon = (Image)resources.GetObject("BtnAddExisting.Icon");
            this.BtnAddExisting.ImageAlign = ContentAlignment.MiddleLeft;
            this.BtnAddExisting.Location = new Point(299, 101);
            this.BtnAddExisting.Margin = new Padding(4, 6, 4, 6);
            this.BtnAddExisting.MouseState = MouseState.HOVER;
            this.BtnAddExisting.Name = "BtnAddExisting";
            this.BtnAddExisting.Primary = true;
            this.BtnAddExisting.Size = new Size(272, 37);
            this.BtnAddExisting.TabIndex = 2;
            this.BtnAddExisting.Text = "Recover existing Installation";
            this.BtnAddExisting.UseMediumFont = true;
            this.BtnAddExisting.UseVisualStyleBackColor = true;
            this.BtnAddExisting.Click += new EventHandler(this.BtnAddExisting_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnAdd.Depth = 0;
            this.btnAdd.FontSize = 10;
            this.btnAdd.Icon = (Image)resources.GetObject("btnAdd.Icon");
            this.btnAdd.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnAdd.Location = new Point(299, 56);
            this.btnAdd.Margin = new Padding(4, 6, 4, 6);
            this.btnAdd.MouseState = MouseState.HOVER;
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Primary = true;
            this.btnAdd.Size = new Size(272, 37);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Text = "Install MagoWeb ";
            this.btnAdd.UseMediumFont = true;
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.BtnAdd_Click);
            // 
            // txtPath
            // 
            this.txtPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtPath.Depth = 0;
            this.txtPath.Enabled = false;
            this.txtPath.Font = new Font("Microsoft Sans Serif", 11F);
            this.txtPath.Hint = "";
            this.txtPath.Location = new Point(15, 261);
            this.txtPath.MaxLength = 32767;
            this.txtPath.MouseState = MouseState.HOVER;
            this.txtPath.Name = "txtPath";
            this.txtPath.PasswordChar = '\0';
            this.txtPath.SelectedText = "";
            this.txtPath.SelectionLength = 0;
            this.txtPath.SelectionStart = 0;
            this.txtPath.Size = new Size(562, 21);
            this.txtPath.TabIndex = 42;
            this.txtPath.TabStop = false;
            this.txtPath.UseSystemPasswordChar = false;
            // 
            // lblText
            // 
            this.lblText.AutoSize = true;
            this.lblText.Depth = 0;
            this.lblText.Font = new Font("Microsoft Sans Serif", 10F);
            this.lblText.ForeColor = Color.FromArgb(222, 0, 0, 0);
            this.lblText.Location = new Point(16, 240);
            this.lblText.MouseState = MouseState.HOVER;
            this.lblText.Name = "lblText";
            this.lblText.Size = new Size(145, 17);
            this.lblText.TabIndex = 41;
            this.lblText.Text = "Currently installed on:";
            // 
            // gbOthers
            // 
            this.gbOthers.Controls.Add(this.btnMagoWeb);
            this.gbOthers.Controls.Add(this.btnOpenLogFolder);
            this.gbOthers.ForeColor = Color.FromArgb(222, 0, 0, 0);
            this.gbOthers.Location = new Point(605, 226);
            this.gbOthers.Name = "gbOthers";
            this.gbOthers.Radious = 10;
            this.gbOthers.Size = new Size(315, 145);
            this.gbOthers.TabIndex = 77;
            this.gbOthers.TabStop = false;
            this.gbOthers.Text = "OTHERS";
            this.gbOthers.TitleBackColor = Color.FromArgb(31, 0, 0, 0);
            this.gbOthers.TitleFont = new Font("Microsoft Sans Serif", 9.25F);
            this.gbOthers.TitleForeColor = Color.FromArgb(64, 196, 255);
            this.gbOthers.TitleHatchStyle = System.Drawing.Drawing2D.HatchStyle.Percent05;
            // 
            // btnMagoWeb
            // 
            this.btnMagoWeb.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnMagoWeb.BackColor = SystemColors.ControlLight;
            this.btnMagoWeb.BackgroundImageLayout = ImageLayout.None;
            this.btnMagoWeb.Depth = 0;
            this.btnMagoWeb.Font = new Font("Microsoft Sans Serif", 11F);
            this.btnMagoWeb.FontSize = 10;
            this.btnMagoWeb.Icon = null;
            this.btnMagoWeb.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnMagoWeb.Location = new Point(22, 34);
            this.btnMagoWeb.Margin = new Padding(4, 6, 4, 6);
            this.btnMagoWeb.MouseState = MouseState.HOVER;
            this.btnMagoWeb.Name = "btnMagoWeb";
            this.btnMagoWeb.Primary = true;
            this.btnMagoWeb.ShowArrow = false;
            this.btnMagoWeb.Size = new Size(272, 36);
            this.btnMagoWeb.TabIndex = 7;
            this.btnMagoWeb.Text = "MagoWeb";
            this.btnMagoWeb.TextAlign = ContentAlignment.MiddleRight;
            this.btnMagoWeb.UseMediumFont = true;
            this.btnMagoWeb.UseVisualStyleBackColor = false;
            // 
            // cmbMagoEnvironment
            // 
            this.cmbMagoEnvironment.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbMagoEnvironment.FormattingEnabled = true;
            this.cmbMagoEnvironment.Location = new Point(413, 32);
            this.cmbMagoEnvironment.Name = "cmbMagoEnvironment";
            this.cmbMagoEnvironment.Size = new Size(145, 21);
            this.cmbMagoEnvironment.TabIndex = 78;
            // 
            // cmbLanguage
            // 
            this.cmbLanguage.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbLanguage.FormattingEnabled = true;
            this.cmbLanguage.Location = new Point(311, 32);
            this.cmbLanguage.Name = "cmbLanguage";
            this.cmbLanguage.Size = new Size(74, 21);
            this.cmbLanguage.TabIndex = 79;
            this.cmbLanguage.SelectedIndexChanged += new EventHandler(this.cmbLanguage_SelectedIndexChanged);
            // 
            // btnHelp
            // 
            this.btnHelp.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnHelp.Depth = 0;
            this.btnHelp.FontSize = 10;
            this.btnHelp.Icon = null;
            this.btnHelp.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnHelp.Location = new Point(499, 19);
            this.btnHelp.Margin = new Padding(4, 6, 4, 6);
            this.btnHelp.MouseState = MouseState.HOVER;
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Primary = true;
            this.btnHelp.Size = new Size(72, 21);
            this.btnHelp.TabIndex = 84;
            this.btnHelp.Text = "Help";
            this.btnHelp.UseMediumFont = true;
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new EventHandler(this.btnHelp_Click);
            // 
            // MagoWebManagerForm
            // 
            this.ClientSize = new Size(935, 600);
            this.Controls.Add(this.cmbLanguage);
            this.Controls.Add(this.cmbMagoEnvironment);
            this.Controls.Add(this.gbOthers);
            this.Controls.Add(this.gbConfiguration);
            this.Controls.Add(this.logger);
            this.Controls.Add(this.gbProvisioning);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MinimumSize = new Size(935, 600);
            this.Name = "MagoWebManagerForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "MagoWeb Installer";
            this.Controls.SetChildIndex(this.gbProvisioning, 0);
            this.Controls.SetChildIndex(this.logger, 0);
            this.Controls.SetChildIndex(this.gbConfiguration, 0);
            this.Controls.SetChildIndex(this.gbOthers, 0);
            this.Controls.SetChildIndex(this.cmbMagoEnvironment, 0);
            this.Controls.SetChildIndex(this.cmbLanguage, 0);
            this.gbProvisioning.ResumeLayout(false);
            this.gbConfiguration.ResumeLayout(false);
            this.gbConfiguration.PerformLayout();
            ((ISupportInitialize)this.loadingPicture).EndInit();
            ((ISupportInitialize)this.pictureBox1).EndInit();
            this.gbOthers.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
