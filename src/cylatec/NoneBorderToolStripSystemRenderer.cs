/*
 * Draws tool strips without a border by making the border-drawing step do nothing.
 */
using System.Windows.Forms;

namespace cylatec
{
    public class NoneBorderToolStripSystemRenderer : ToolStripSystemRenderer
    {
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            //什麼也不做
        }
    }
}
