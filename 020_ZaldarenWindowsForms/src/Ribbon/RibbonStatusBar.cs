/*
 * Status bar for the metro ribbon form that uses the theme default font and applies a 29 pixel
 * height once. While the form is maximized it changes a transparent hit-test result. While the
 * form is not maximized it shifts its root widget down 2 pixels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms.Ribbon
{
    public sealed class RibbonStatusBar : Zaldaren.Ribbon.Controls.StatusBar
    {
        const int DefaultHeight = 29;


        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);

            if (m.Msg == 0x84)
            {
                // A -1 hit-test result becomes 1 only while the form is maximized. Otherwise the
                // base result stands.
                if (m.Result.ToInt64() == -1)
                {
                    // LRESULT is as a result of processing WM_NCHITTEST
                    Form form = this.FindForm();
                    if (form?.WindowState == FormWindowState.Maximized)
                    {
                        m.Result = new IntPtr(1);
                    }
                }
            }
        }


        /// <summary>
        /// The flag is static, so the height is assigned on the first resize of any RibbonStatusBar
        /// in the process and never again.
        /// </summary>
        static bool heightUpdated;
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            if (!heightUpdated)
            {
                statusBarHeight = DefaultHeight;

                heightUpdated = true;
            }
        }

        protected override Rectangle RootWidgetBounds
        {
            get
            {
                var bounds = base.RootWidgetBounds;

                var form = FindForm();

                if (form != null && form.WindowState != FormWindowState.Maximized)
                {
                    bounds.Y += 2;
                }
                return bounds;
            }
        }

        public RibbonStatusBar()
        {
            Font = MetroTheme.DefaultFont;
        }

    }
}
