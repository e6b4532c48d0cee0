using System;
using System.Drawing;
using System.Windows.Forms;
using MaterialSkin.Controls;

namespace GitPolpenLibrary.UserControls
{
    /// <summary>
    /// A button that opens its Menu under itself when clicked.
    /// </summary>
    public class MenuButton : MaterialRaisedButton
    {
        public ContextMenuStrip Menu { get; set; }
        public bool ShowArrow { get; set; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            Menu?.Show(this, new Point(0, Height));
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            if (!ShowArrow)
            {
                return;
            }
            var x = Width - 20;
            var y = Height / 2 - 2;
            using (var brush = new SolidBrush(ForeColor))
            {
                pevent.Graphics.FillPolygon(brush, new[] { new Point(x, y), new Point(x + 10, y), new Point(x + 5, y + 5) });
            }
        }
    }
}
