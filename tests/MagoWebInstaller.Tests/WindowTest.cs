/*
 * Runs the installer's main window in-process against scratch folders, so tests can drive it as a
 * user would. The static constructor puts the stubs folder first on PATH and moves the config home
 * under a per-run root. Each instance then gets its own Temp folder, a SCOOP variable inside it,
 * no saved settings and a logged-out console. Tests queue dialog answers with Answer before
 * clicking, and a 50 ms WinForms timer answers them in order as matching dialogs become visible.
 * WaitFor pumps the message loop, so the timer and the form's asynchronous work can run while the
 * test waits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using GitPolpenLibrary.Managers;
using GitPolpenLibrary.UserControls;
using PolpenBase.Models;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MagoWebInstaller.Tests
{
    /// <summary>
    /// Drives the main window as a user does: settings in a folder of the test's own, stubs/ on
    /// PATH, buttons clicked, and the dialogs they open answered in turn.
    /// </summary>
    public abstract class WindowTest : IDisposable
    {
        /// <summary>
        /// Static, so it is shared by every test in the run; each instance's Temp is a fresh
        /// subfolder of it, so tests never share files.
        /// </summary>
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "magoweb-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Only the head entry is ever tried, so answers are strictly ordered: a dialog of another
        /// type stays open until the head's dialog appears.
        /// </summary>
        private readonly Queue<(string formType, Action<Form> fill, string button)> _answers = new Queue<(string, Action<Form>, string)>();
        /// <summary>
        /// A WinForms timer ticks on the UI thread, which is the test thread here, so it fires only
        /// while WaitFor or a modal dialog's loop pumps messages.
        /// </summary>
        private readonly System.Windows.Forms.Timer _answerTimer = new System.Windows.Forms.Timer { Interval = 50 };
        protected readonly string Temp = Path.Combine(Root, Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Holds one "type: text" entry per answered dialog, so tests can check what a message box
        /// said.
        /// </summary>
        protected readonly List<string> Answered = new List<string>();
        protected MagoWebManagerForm Form;
        /// <summary>
        /// Built from this source file's compile-time path, so it points into the source tree
        /// rather than the build output.
        /// </summary>
        internal static readonly string Stubs = Path.GetFullPath(Path.Combine(SourceFolder(), "..", "..", "stubs"));

        static WindowTest()
        {
            // Prepended, so any command the installer runs by name finds the stub before a real
            // tool of the same name.
            Environment.SetEnvironmentVariable("PATH", Stubs + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            // Settings then live under Root/config, which is the path the instance constructor
            // deletes settings.json from.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));
        }

        private static string SourceFolder([CallerFilePath] string fileName = "")
        {
            return Path.GetDirectoryName(fileName);
        }

        protected WindowTest()
        {
            // With this context, awaits in the form resume on this thread, where DoEvents in
            // WaitFor lets them run.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Directory.CreateDirectory(Temp);
            Environment.SetEnvironmentVariable("SCOOP", Path.Combine(Temp, "scoop"));
            // Clearing these keeps values from the machine or an earlier test out of this one.
            Environment.SetEnvironmentVariable("RABBITMQ_SERVER", null);
            Environment.SetEnvironmentVariable("PG_LIB_DIR", null);
            // File.Delete does nothing when the file is missing, so the first test starts from
            // defaults just as later ones do.
            File.Delete(Path.Combine(Root, "config", "MagoWebInstaller", "settings.json"));
            ConsoleCredentialsManager.Logout();
            _answerTimer.Tick += AnswerTimer_Tick;
            _answerTimer.Start();
        }

        public void Dispose()
        {
            // Stopping the timer first means no tick runs while the window closes.
            _answerTimer.Dispose();
            Close();
        }

        protected static SettingsManager Settings => SettingsManager.SettingsManagerInstance;

        /// <summary>
        /// Saves settings as a previous start would have left them.
        /// </summary>
        protected static void SaveSettings(string workspaceFolder, bool prerequisiteAlreadyChecked = true)
        {
            // Saves through a new SettingsManager rather than the shared one; Start's Load then
            // reads these values back as a previous session's.
            new SettingsManager
            {
                MagoWebParameters = new MagoWebConfiguration { WorkspaceFolder = workspaceFolder },
                PrerequisiteAlreadyChecked = prerequisiteAlreadyChecked
            }.Save();
        }

        /// <summary>
        /// Starts the installer as Program does and waits until it has loaded.
        /// </summary>
        protected void Start(params string[] args)
        {
            // Replaces the shared instance, so settings saved before Start take effect and the
            // Settings property reflects this run.
            SettingsManager.SettingsManagerInstance = SettingsManager.Load();
            Form = new MagoWebManagerForm();
            Form.ApplyArgs(args);
            Form.Show();
            // A filled language list is taken as the sign that loading has finished.
            WaitFor(() => Find<ComboBox>("cmbLanguage").Items.Count > 0);
        }

        protected void Close()
        {
            Form?.Close();
            Form?.Dispose();
            Form = null;
        }

        /// <summary>
        /// Extracts a release into a workspace, saves it as the installed one and starts.
        /// </summary>
        protected string StartInstalled(string parameters = "{ \"magoWebHost\": \"localhost\" }", params string[] args)
        {
            var workspace = Path.Combine(Temp, "workspace");
            // ExtractToDirectory throws if a file it would write already exists, so this runs once
            // per test, into Temp/workspace.
            ZipFile.ExtractToDirectory(MakeRelease(), workspace);
            // With null, the workspace has no parameters file at all.
            if (parameters != null)
            {
                Directory.CreateDirectory(Path.Combine(workspace, "release"));
                File.WriteAllText(Path.Combine(workspace, "release", "appsettings.Release.json"), parameters);
            }
            SaveSettings(workspace);
            Start(args);
            return workspace;
        }

        /// <summary>
        /// A release package holding the three workspace scripts.
        /// </summary>
        protected string MakeRelease(string installServices = "Write-Output 'services installed'", string name = "release.zip")
        {
            var package = Path.Combine(Temp, name);
            // Cached by name: a second call with the same name returns the first package whatever
            // installServices says, so a different script needs a different name.
            if (File.Exists(package))
            {
                return package;
            }
            // diagnostic.ps1 exits with DIAGNOSTIC_EXIT, which PowerShell casts to 0 when unset,
            // so setting the variable makes the diagnostic fail.
            var scripts = new Dictionary<string, string>
            {
                { "install_services.ps1", installServices },
                { "uninstall_services.ps1", "Write-Output 'services uninstalled'" },
                { "diagnostic.ps1", "Write-Output 'diagnostic ran'; exit [int]$env:DIAGNOSTIC_EXIT" }
            };
            using (var archive = ZipFile.Open(package, ZipArchiveMode.Create))
            {
                foreach (var script in scripts)
                {
                    // Every script goes under Standard/MagoWebScripts/ in the archive.
                    using (var writer = new StreamWriter(archive.CreateEntry("Standard/MagoWebScripts/" + script.Key).Open()))
                    {
                        writer.Write(script.Value);
                    }
                }
            }
            return package;
        }

        protected T Find<T>(string name) where T : Control
        {
            // Single throws when no control, or more than one, has the name, so a renamed control
            // fails the test at once.
            return (T)Form.Controls.Find(name, true).Single();
        }

        protected string Log => Find<RichTextBox>("logger").Text;

        protected void Click(string name)
        {
            Find<Button>(name).PerformClick();
        }

        protected void ClickMenu(string menuButton, string item)
        {
            Find<MenuButton>(menuButton).Menu.Items[item].PerformClick();
        }

        /// <summary>
        /// Queues the answer to the next dialog of that type: fill it, then click the button.
        /// </summary>
        protected void Answer(string formType, Action<Form> fill = null, string button = "OK")
        {
            _answers.Enqueue((formType, fill, button));
        }

        protected static void Fill(Form dialog, string name, string text)
        {
            dialog.Controls.Find(name, true).Single().Text = text;
        }

        private void AnswerTimer_Tick(object sender, EventArgs e)
        {
            // With nothing queued, or with the head's dialog not yet open, the tick returns and
            // the next tick retries.
            if (_answers.Count == 0)
            {
                return;
            }
            var (formType, fill, button) = _answers.Peek();
            // LastOrDefault takes the most recently opened visible form of that type, such as a
            // dialog shown again after its message box.
            var dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.GetType().Name == formType);
            if (dialog == null)
            {
                return;
            }
            _answers.Dequeue();
            // Message boxes keep their text in this private field; for other forms it is null and
            // the window title is recorded instead.
            var message = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(dialog);
            Answered.Add($"{formType}: {message ?? dialog.Text}");
            // The fill runs before the button is found; buttons match on text with ampersands
            // removed, so "&OK" matches "OK", and First throws if none match.
            fill?.Invoke(dialog);
            // Clicked once this tick is over, so that a message box the click opens gets its own ticks.
            var target = AllControls(dialog).OfType<Button>().First(b => b.Text.Replace("&", "") == button);
            dialog.BeginInvoke(new Action(target.PerformClick));
        }

        private static IEnumerable<Control> AllControls(Control control)
        {
            // Walks the tree depth-first, each control before its children, so buttons inside
            // panels are found too.
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));
        }

        /// <summary>
        /// Lets the window work until the condition holds; fails after a minute.
        /// </summary>
        protected static void WaitFor(Func<bool> condition)
        {
            // After a minute the loop stops and Assert.True evaluates the condition once more,
            // failing the test if it still does not hold.
            var until = DateTime.Now.AddMinutes(1);
            while (!condition() && DateTime.Now < until)
            {
                // DoEvents runs timer ticks and posted continuations; the sleep keeps the loop
                // from spinning.
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(condition());
        }

        /// <summary>
        /// Waits until every queued dialog has been answered and the window has gone quiet.
        /// </summary>
        protected void WaitForAnswers()
        {
            // Returns once the last answer is dequeued; its click is posted and runs on the next
            // pumped message.
            WaitFor(() => _answers.Count == 0);
        }
    }
}
