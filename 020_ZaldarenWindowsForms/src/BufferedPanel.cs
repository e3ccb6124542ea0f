/*
 * A panel that paints through a double buffer and can be frozen so that it stops repainting during
 * bulk changes. Freeze keeps a nesting count: only the first freeze suspends painting, and only
 * the matching last unfreeze resumes painting and repaints the panel and its children. The panel
 * also copies its parent's wait cursor when reparented, and it can let mouse hit-testing fall
 * through to whatever lies beneath it.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Zaldaren.Configuration;

namespace Zaldaren.Windows.Forms
{
    public class BufferedPanel : Panel
    {
        #region Data

        int freezecount;
        bool allowhittest = true;

        #endregion Data

        #region Constructors

        /// <summary>
        /// Constructor for <c>BufferedPanel</c>.
        /// </summary>
        public BufferedPanel()
        {
            // OptimizedDoubleBuffer with AllPaintingInWmPaint draws each frame off screen and
            // skips the separate background erase, which avoids flicker; ResizeRedraw repaints the
            // whole panel on every resize.
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);

        }

        #endregion Constructors
        #region Overrides

        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.Control.ParentChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (!ZaldarenApplication.DesignMode)
            {
                // With no parent the wait cursor is turned off.
                UseWaitCursor = Parent != null && Parent.UseWaitCursor;
            }
        }

        #endregion Overrides
        #region Properties

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Freeze
        {
            get
            {
                // Nested freezes are counted, so a caller that freezes twice must unfreeze twice.
                return freezecount > 0;
            }
            set
            {
                if (value)
                {
                    // Example: two freezes raise the count from 0 to 2, but painting is suspended
                    // only on the 0 to 1 step, and only if the handle exists and the panel is
                    // visible.
                    if (freezecount++ == 0 && this.IsHandleCreated && this.Visible)
                    {
                        this.SuspendPainting();
                    }
                }
                else
                {
                    if (freezecount == 0)
                    {
                        // An extra unfreeze is ignored, so the count never goes below zero.
                        return;
                    }
                    else if (--freezecount == 0 && this.IsHandleCreated && this.Visible)
                    {
                        this.ResumePainting();
                        // Passing true also invalidates child controls, so everything changed
                        // while frozen gets repainted.
                        Invalidate(true);
                    }
                }
            }
        }

        public bool AllowHitTest
        {
            get
            {
                if (Zaldaren.Configuration.IDE.DesignMode)
                {
                    // In the designer hit-testing is always allowed, so the panel stays selectable
                    // there.
                    return true;
                }
                return allowhittest;
            }
            set
            {
                allowhittest = value;
            }
        }

        /// <summary>
        /// Used so that the widget does not capture mouse events
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x84 && !AllowHitTest)	// WM_NCHITTEST
            {
                // A result of -1 is HTTRANSPARENT, so Windows passes the mouse to the window
                // underneath.
                m.Result = new IntPtr(-1);
            }
            else
            {
                base.WndProc(ref m);
            }
        }


        #endregion Properties
    }
}
