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

        /// <summary>
        /// With hit testing off the panel answers WM_NCHITTEST with HTTRANSPARENT, so mouse
        /// messages go to the window beneath it, as BufferedPanel does.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool AllowHitTest { get; set; } = true;

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x84 && !AllowHitTest)	// WM_NCHITTEST
            {
                m.Result = new System.IntPtr(-1);
                return;
            }
            base.WndProc(ref m);
        }
    }
}
