namespace PolpenBase.Models
{
    /// <summary>
    /// Names of the parameters the installer reads; MagoWebConfigManager gives their defaults.
    /// </summary>
    public static class MagoWebConsts
    {
        public const string magoWebHost = "magoWebHost";
        public const string magoWebSecure = "magoWebSecure";
        public const string magoWebHttpPort = "magoWebHttpPort";
        public const string magoWebHttpsPort = "magoWebHttpsPort";
        public const string grafanaPort = "grafanaPort";
        public const string logFolderName = "logFolderName";
        public const string storageFolderName = "storageFolderName";
    }
}
