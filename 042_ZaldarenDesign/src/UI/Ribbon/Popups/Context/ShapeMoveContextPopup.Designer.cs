using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.UI.Ribbon.Popups.Context;

partial class ShapeMoveContextPopup
{
    private void InitializeComponent()
    {
        this.AddItem("ShapeMoveHere", "Move");
        this.AddItem("ShapeCopyHere", "Move");
        this.AddItem("ShapeCancelMove", "Cancel");
    }
}
