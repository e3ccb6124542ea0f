using System.Windows.Forms;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Video.Design.Dialogs
  {
  /// <summary>
  /// Dialog with no behaviour of its own beyond what BaseDialogForm provides.
  /// </summary>
  public sealed class WebCamDialog : BaseDialogForm
    {
    public WebCamDialog()
      {
      
      }
    }
  }
