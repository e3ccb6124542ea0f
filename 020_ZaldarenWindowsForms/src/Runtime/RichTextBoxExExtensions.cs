/*
 * Renders a RichTextBoxEx's rich text into a Graphics target with the Win32 EM_FORMATRANGE
 * message. The control's RTF is swapped for a version whose animated-text toggles become underline
 * toggles, the whole text is drawn in twips onto the graphics device context, and the original RTF
 * is put back.
 */
using System;

using Zaldaren.Drawing;

using System.Text;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms.Spelling;
using static Zaldaren.Runtime.InteropServices.Messages;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security;

namespace Zaldaren.Windows.Forms.Runtime
{
  [SuppressUnmanagedCodeSecurity]
  public static class RichTextBoxExExtensions
  {
    public static void DrawToGraphics(this RichTextBoxEx richTextBox, Rectangle bounds, Graphics graphics)
    {
      // A bounds of 1 pixel or less in either direction draws nothing, and returns before the
      // device context is acquired.
      if(bounds.Width <= 1 || bounds.Height <= 1)
        return;

      var hdc = graphics.GetHdc();

      string originalRtf;
      FORMATRANGE fmtRange = new FORMATRANGE();

      try
      {
        // Undo is suspended before both Rtf assignments and resumed in the outer finally, so it is
        // resumed even if rendering throws.
        RichTextBoxInterop.SuspendUndo(richTextBox.Handle);

        originalRtf = richTextBox.Rtf;

        richTextBox.Rtf = StripRichText(originalRtf);

        // EM_FORMATRANGE measures its rectangles in twips, so each pixel edge is converted before
        // being packed into a RECT.
        var rcBounds = (RECT)Rectangle.FromLTRB(
            (int)DeviceIndependentUnit.Convert(bounds.Left).FromPixels().ToTwips(),
            (int)DeviceIndependentUnit.Convert(bounds.Top).FromPixels().ToTwips(),
            (int)DeviceIndependentUnit.Convert(bounds.Right).FromPixels().ToTwips(),
            (int)DeviceIndependentUnit.Convert(bounds.Bottom).FromPixels().ToTwips());

        fmtRange.chrg.cpMin = 0;
        fmtRange.chrg.cpMax = -1;
        fmtRange.hdc = hdc;
        fmtRange.hdcTarget = hdc;
        fmtRange.rc = rcBounds;
        fmtRange.rcPage = rcBounds;

        IntPtr lParam = IntPtr.Zero;
        try
        {
          lParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(fmtRange));
          Marshal.StructureToPtr(fmtRange, lParam, false);
          // A nonzero wParam makes the control render into hdc instead of only measuring.
          int fRender = 1;
          IntPtr wParam = new IntPtr(fRender);
          user32.SendMessage(richTextBox.Handle, EM_FORMATRANGE, wParam, lParam);
        }
        finally
        {
          // A null lParam frees the cached format data.
          user32.SendMessage(richTextBox.Handle, EM_FORMATRANGE, IntPtr.Zero, IntPtr.Zero);
          Marshal.FreeCoTaskMem(lParam);
        }

        richTextBox.Rtf = originalRtf;
      }
      finally
      {
        graphics.ReleaseHdc(hdc);

        RichTextBoxInterop.ResumeUndo(richTextBox.Handle);
      }
    }

    static string StripRichText(string sourceRichText)
    {
      var sb = new StringBuilder(sourceRichText);

      sb.Replace(@"\animtext0", @"\ulnone");
      sb.Replace(@"\animtext1", @"\ul");

      sb.Replace(@"\ul\ulnone ", "");
      sb.Replace(@"\ul\ulnone", "");
      return sb.ToString();
    }
  }
}
