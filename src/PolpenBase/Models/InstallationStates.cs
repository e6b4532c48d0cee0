namespace PolpenBase.Models
{
    public enum InstallationStates
    {
        None,
        Installed
    }
}
