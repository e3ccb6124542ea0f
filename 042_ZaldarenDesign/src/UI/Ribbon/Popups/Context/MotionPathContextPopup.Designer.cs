using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.UI.Ribbon.Popups.Context;

partial class MotionPathContextPopup
{
    private void InitializeComponent()
    {
        this.AddItem("Cut", "Clipboard");
        this.AddItem("Copy", "Clipboard");
        this.AddItem("Paste", "Clipboard");
        this.AddItem("RenameMotionPath", "Rename");

        // MOTION PATH
        this.AddItem("ReversePathDirection", "MotionPath");
        this.AddItem("RelativeStartPoint", "MotionPath");
        this.AddItem("OrientShapeToPath", "MotionPath");
    }
}
