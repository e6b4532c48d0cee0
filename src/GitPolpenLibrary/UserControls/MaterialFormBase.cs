using System;
using System.Drawing;
using System.Windows.Forms;
using MaterialSkin;

namespace GitPolpenLibrary.UserControls
{
    /// <summary>
    /// Base of the themed windows: MaterialSkinManager paints them, and EnableThemeChanger shows a
    /// switch between the light and the dark theme.
    /// </summary>
    public class MaterialFormBase : Form
    {
        private readonly CheckBox _themeSwitch = new CheckBox
        {
            Name = "themeSwitch",
            Text = "Dark theme",
            AutoSize = true,
            Anchor = AnchorStyles.Top | AnchorStyles.Right,
            Visible = false
        };

        public bool EnableThemeChanger
        {
            get => _themeSwitch.Visible;
            set
            {
                _themeSwitch.Location = new Point(ClientSize.Width - 120, 34);
                _themeSwitch.Visible = value;
            }
        }

        /// <summary>
        /// The colour scheme follows the theme in these windows, so there is no scheme picker to show.
        /// </summary>
        public bool HideColorChange { get; set; }

        public MaterialFormBase()
        {
            _themeSwitch.CheckedChanged += ThemeSwitch_CheckedChanged;
            Controls.Add(_themeSwitch);
            MaterialSkinManager.Instance.AddFormToManage(this);
        }

        private void ThemeSwitch_CheckedChanged(object sender, EventArgs e)
        {
            MaterialSkinManager.Instance.Theme = _themeSwitch.Checked ? MaterialSkinManager.Themes.DARK : MaterialSkinManager.Themes.LIGHT;
            OnThemeChanged();
        }

        protected virtual void OnThemeChanged()
        {
        }

        /// <summary>
        /// Relabels the controls in the current UI culture.
        /// </summary>
        protected virtual void LocalizeText()
        {
        }
    }
}
