/*
 * Panel that works as a flicker-free, right-aligned text label. It paints its Text itself on one
 * line in black through gdi32 DrawText, with double buffering and all painting done in WM_PAINT.
 * Background erasing is suppressed, and DisplayText updates the text and requests a repaint.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Zaldaren.Common.Video.Encoding.UI {
  public class DoubleBufferedLabel : Panel {
    private System.ComponentModel.IContainer components;

    public DoubleBufferedLabel() {
      InitializeComponent();

      SetStyle(ControlStyles.UserPaint, true);
      SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      SetStyle(ControlStyles.DoubleBuffer, true);
      BackColor = System.Drawing.Color.Transparent;
      TabStop = false;
    }

    protected override CreateParams CreateParams {
      get {
        CreateParams cp = base.CreateParams;
        cp.Style |= 0xD;
        return cp;
      }
    }

    protected override void WndProc(ref Message m) {
      if (m.Msg == (int)Zaldaren.Runtime.InteropServices.Messages.WM_ERASEBKGND) {
        // Returning 1 reports the background as already erased, so it is never cleared before
        // OnPaint and the text does not flicker.
        m.Result = new IntPtr(1);
      }
      else {
        base.WndProc(ref m);
      }
    }

    protected override void OnPaint(PaintEventArgs e) {
      IntPtr hdc = e.Graphics.GetHdc();
      try {
        Zaldaren.Runtime.InteropServices.gdi32.DrawText(hdc, Text, Font, Color.Black, ClientRectangle,
          Zaldaren.Runtime.InteropServices.DrawTextFlags.DT_RIGHT | Zaldaren.Runtime.InteropServices.DrawTextFlags.DT_SINGLELINE);
      }
      finally {
        // The device context is released in the finally block so the Graphics object stays usable
        // even if drawing throws.
        e.Graphics.ReleaseHdc(hdc);
      }
    }

    public string DisplayText {
      get { return Text; }
      set {
        Text = value;
        Invalidate();
      }
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && components != null) components.Dispose();
      base.Dispose(disposing);
    }
    
    private void InitializeComponent() {
      components = new System.ComponentModel.Container();
    }
  }
}
