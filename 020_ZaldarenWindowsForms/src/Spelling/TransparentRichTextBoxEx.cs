/*
 * Creates the rich text box with WS_EX_TRANSPARENT added to its extended window style.
 */
using System.Windows.Forms;

using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms.Spelling
{
  public sealed class TransparentRichTextBoxEx : RichTextBoxEx
  {
    protected override CreateParams CreateParams
    {
      get
      {
        var p = base.CreateParams;
        p.ExStyle = p.ExStyle | (int)ExtendedWindowStyles.WS_EX_TRANSPARENT;
        return p;
      }
    }
  }
}
