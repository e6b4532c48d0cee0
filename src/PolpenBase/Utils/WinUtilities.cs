using System.Windows.Forms;

namespace PolpenBase.Utils
{
    public static class WinUtilities
    {
        public static ContextMenuStrip CreateDefaultContextMenuStrip()
        {
            return new ContextMenuStrip { ShowImageMargin = false };
        }

        public static ToolStripMenuItem CreateDefaultMenuItem()
        {
            return new ToolStripMenuItem { AutoSize = true };
        }
    }
}
