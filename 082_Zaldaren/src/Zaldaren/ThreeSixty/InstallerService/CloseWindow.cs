using System.Windows.Forms;

namespace Zaldaren.ThreeSixty.InstallerService;

/// <summary>
/// A hidden window, so the process (which shows no form) can be asked to close: a WM_CLOSE sent to
/// it ends the message loop as the exit request does.
/// </summary>
internal sealed class CloseWindow : NativeWindow
{
   private const int WM_CLOSE = 0x0010;

   public CloseWindow()
   {
      CreateHandle(new CreateParams { Caption = nameof(CloseWindow) });
   }

   protected override void WndProc(ref Message m)
   {
      if (m.Msg == WM_CLOSE)
      {
         Application.Exit();
         return;
      }

      base.WndProc(ref m);
   }
}
