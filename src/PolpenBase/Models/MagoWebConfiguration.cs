namespace PolpenBase.Models
{
    /// <summary>
    /// What the installer remembers of the installation: where the workspace is and which language
    /// the window speaks.
    /// </summary>
    public class MagoWebConfiguration
    {
        public string WorkspaceFolder { get; set; } = "";
        public string PreferredLanguage { get; set; } = "";
    }
}
