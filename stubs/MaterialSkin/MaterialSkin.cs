// Stand-in for the MaterialSkin library (not served by any registry here): the theme manager and the
// three controls the installer uses, with only the members it calls. The controls are the plain
// Windows Forms ones; the manager paints the forms it manages in the theme and colour scheme set.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MaterialSkin.Controls;

namespace MaterialSkin
{
    public enum MouseState
    {
        HOVER
    }

    public class ColorScheme
    {
        public Color PrimaryColor { get; }

        public ColorScheme(Color primaryColor)
        {
            PrimaryColor = primaryColor;
        }
    }

    public class MaterialSkinManager
    {
        public enum Themes
        {
            LIGHT,
            DARK
        }

        private readonly List<Form> _forms = new List<Form>();
        private Themes _theme = Themes.LIGHT;
        private ColorScheme _colorScheme = new ColorScheme(Color.FromArgb(25, 118, 210));

        public static MaterialSkinManager Instance { get; } = new MaterialSkinManager();

        public Themes Theme
        {
            get => _theme;
            set { _theme = value; UpdateForms(); }
        }

        public ColorScheme ColorScheme
        {
            get => _colorScheme;
            set { _colorScheme = value; UpdateForms(); }
        }

        public void AddFormToManage(Form form)
        {
            _forms.Add(form);
            form.Disposed += (sender, e) => _forms.Remove(form);
            ApplyTheme(form);
        }

        private void UpdateForms()
        {
            foreach (var form in _forms)
            {
                ApplyTheme(form);
            }
        }

        private void ApplyTheme(Control control)
        {
            var dark = _theme == Themes.DARK;
            if (control is MaterialRaisedButton button && button.Primary)
            {
                button.BackColor = _colorScheme.PrimaryColor;
                button.ForeColor = Color.White;
            }
            else
            {
                control.BackColor = dark ? Color.FromArgb(51, 51, 51) : Color.FromArgb(242, 242, 242);
                control.ForeColor = dark ? Color.White : Color.Black;
            }

            foreach (Control child in control.Controls)
            {
                ApplyTheme(child);
            }
        }
    }
}

namespace MaterialSkin.Controls
{
    public class MaterialRaisedButton : Button
    {
        public int Depth { get; set; }
        public MouseState MouseState { get; set; }
        public bool Primary { get; set; }
        public int FontSize { get; set; }
        public bool UseMediumFont { get; set; }

        public Image Icon
        {
            get => Image;
            set => Image = value;
        }

        /// <summary>
        /// Drawn flat, with the icon on the left and the text centred in the whole button, so that
        /// short buttons show their text too.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pevent)
        {
            pevent.Graphics.Clear(BackColor);
            ControlPaint.DrawBorder(pevent.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            if (Image != null)
            {
                pevent.Graphics.DrawImage(Image, 8, (Height - Image.Height) / 2);
            }
            TextRenderer.DrawText(pevent.Graphics, Text, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }

    public class MaterialSingleLineTextField : TextBox
    {
        public int Depth { get; set; }
        public MouseState MouseState { get; set; }
        public string Hint { get; set; }
    }

    public class MaterialLabel : Label
    {
        public int Depth { get; set; }
        public MouseState MouseState { get; set; }
    }
}
