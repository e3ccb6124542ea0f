using System;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// The base of the toolkit's user controls: painted double-buffered, scaled by font.
    /// </summary>
    public class BaseUserControl : UserControl
    {
        private bool allowHitTest = true;

        public BaseUserControl()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            AutoScaleMode = AutoScaleMode.Font;
        }

        /// <summary>
        /// False lets the mouse pass through the control to the window underneath (as 020's
        /// <see cref="BufferedPanel"/> does); always true in design mode.
        /// </summary>
        public bool AllowHitTest
        {
            get => Zaldaren.Configuration.IDE.DesignMode || allowHitTest;
            set => allowHitTest = value;
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x84 && !AllowHitTest)	// WM_NCHITTEST: HTTRANSPARENT
                m.Result = new IntPtr(-1);
            else
                base.WndProc(ref m);
        }
    }
}
