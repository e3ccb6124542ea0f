/*
 * Draws its Text as one right-aligned line in black through GDI, with double buffering and
 * background erasing turned off, and repaints whenever DisplayText is set.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Video.Design.CustomControls
{
    [ToolboxItem(false)]
    public sealed class DoubleBufferedLabel : Panel
    {
        #region Constructors

        public DoubleBufferedLabel()
        {
            this.InitializeComponent();

            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            BackColor = System.Drawing.Color.Transparent;
        
            TabStop = false;
        }

        #endregion


        #region Methods

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Adds fixed bits to the base window style each time the handle is created.
                cp.Style = cp.Style | 0x0D;

                return cp;
            }
        }

        protected override void WndProc(ref Message m)
        {
            // Reporting the background as already erased avoids a separate erase before each
            // buffered paint.
            if (m.Msg == (int)Zaldaren.Runtime.InteropServices.Messages.WM_ERASEBKGND)
            {
                m.Result = new IntPtr(1);
                return;
            }

            base.WndProc(ref m);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // base.OnPaint is not called, so Paint subscribers are not raised; the text drawing
            // here is the whole paint. ReleaseHdc in finally returns the device context even if
            // DrawText throws.
            IntPtr hdc = e.Graphics.GetHdc();
            try
            {
                gdi32.DrawText(hdc, this.Text, this.Font, System.Drawing.Color.Black,
                    ClientRectangle, DrawTextFlags.SingleLine | DrawTextFlags.RightAlign);
            }
            finally
            {
                e.Graphics.ReleaseHdc(hdc);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the container created in InitializeComponent.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }


        #endregion

        #region Properties

        public string DisplayText
        {
            get
            {
                return Text;
            }
            set
            {
                // Writing Text and then invalidating ensures the new text is repainted.
                Text = value;
                Invalidate();

            }
        }

        #endregion

        #region Private Methods

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion

        #region Private Fields

        private System.ComponentModel.IContainer components;

        #endregion
    }
}
