using System.Windows.Forms;

namespace Zaldaren.Design.Publish.ThreeSixty.View;

public partial class Target
{
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private ErrorControl errorControl;
    private OnlineControl onlineControl;
    private PictureBox loadingPicture;
}
