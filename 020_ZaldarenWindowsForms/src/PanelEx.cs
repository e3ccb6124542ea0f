using System.Windows.Forms;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// A panel that paints double-buffered and repaints whole when resized, so the Metro panels
    /// built on it do not flicker.
    /// </summary>
    public class PanelEx : Panel
    {
        public PanelEx()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
        }
    }
}
