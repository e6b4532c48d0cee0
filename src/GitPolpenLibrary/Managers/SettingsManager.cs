using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using PolpenBase.Models;

namespace GitPolpenLibrary.Managers
{
    /// <summary>
    /// The installer's settings, kept in one JSON file under the user's application data.
    /// </summary>
    public class SettingsManager
    {
        private static readonly string SettingsFileName = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MagoWebInstaller", "settings.json");

        public static SettingsManager SettingsManagerInstance { get; internal set; } = Load();

        public MagoWebConfiguration MagoWebParameters { get; set; }
        public string LastColorSchemeName { get; set; } = "Blue";
        /// <summary>
        /// The key of the environment last chosen; the first environment's at the first start.
        /// </summary>
        public string LastMagoEnvironment { get; set; } = MagoEnvironments.Environments.FirstOrDefault()?.Environment ?? "";
        public bool PrerequisiteAlreadyChecked { get; set; }
        public string ProvisioningPassword { get; set; } = "";

        internal static SettingsManager Load()
        {
            return File.Exists(SettingsFileName)
                ? JsonConvert.DeserializeObject<SettingsManager>(File.ReadAllText(SettingsFileName))
                : new SettingsManager();
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFileName));
            File.WriteAllText(SettingsFileName, JsonConvert.SerializeObject(this, Formatting.Indented));
        }
    }
}
