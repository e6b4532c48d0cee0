using PolpenBase.Models;

namespace GitPolpenLibrary.Managers
{
    public static class ConfigManager
    {
        /// <summary>
        /// The provisioning console of the environment loaded last.
        /// </summary>
        public static string ProvisioningUrl { get; private set; }

        public static void LoadSettings(string environmentName)
        {
            ProvisioningUrl = MagoEnvironments.GetEnvironment(environmentName)?.ProvisioningUrl;
        }
    }
}
