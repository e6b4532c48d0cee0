using System.Globalization;
using System.IO;

namespace PolpenBase.Utils
{
    /// <summary>
    /// Where the parts of a workspace stand.
    /// </summary>
    public static class MagoWebPathFinder
    {
        public static string GetAppSettingsFileFullPath(string workspaceFolder, string configuration = "release")
        {
            return Path.Combine(workspaceFolder, configuration,
                $"appsettings.{CultureInfo.InvariantCulture.TextInfo.ToTitleCase(configuration)}.json");
        }

        public static string GetScriptsFolder(string workspaceFolder)
        {
            return Path.Combine(workspaceFolder, "Standard", "MagoWebScripts");
        }
    }
}
