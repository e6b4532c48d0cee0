using System.Drawing;
using MaterialSkin;

namespace GitPolpenLibrary.Managers
{
    public static class ThemeManager
    {
        /// <summary>
        /// Applies the colour scheme named by LastColorSchemeName: Grey, else Blue.
        /// </summary>
        public static void ApplyColorScheme()
        {
            MaterialSkinManager.Instance.ColorScheme = SettingsManager.SettingsManagerInstance.LastColorSchemeName == "Grey"
                ? new ColorScheme(Color.FromArgb(97, 97, 97))
                : new ColorScheme(Color.FromArgb(25, 118, 210));
        }
    }
}
