using System.Security.Principal;
using PolpenBase.Models;

namespace PolpenBase.Managers
{
    public static class PrerequisitesManager
    {
        /// <summary>
        /// Logs whether the installer runs elevated, which installing services needs.
        /// </summary>
        public static void DetectUacStatus()
        {
            var principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            if (principal.IsInRole(WindowsBuiltInRole.Administrator))
            {
                LogManager.LogMessage("The installer runs elevated", "", LogMessageType.Success, "");
                return;
            }

            LogManager.LogMessage("The installer does not run elevated: installing the services may fail", "", LogMessageType.Info, "");
        }
    }
}
