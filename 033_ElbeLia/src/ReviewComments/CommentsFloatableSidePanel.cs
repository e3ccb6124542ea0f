/*
 * Wraps a CommentsBrowserControl in a floatable side panel tied to SidePanelCommentsCommand. The
 * panel has a 42-pixel header and cannot collapse, and its floating state is stored under its own
 * setting key. SelectAll is forwarded to the browser control.
 */
using System;
using Zaldaren.Design.UI;
using System.Windows.Controls;
using Zaldaren.Design.Commands;
using ElbeLia.Commands;
using ElbeLia.Properties;
using Zaldaren.Windows.Forms;
using Image = System.Drawing.Image;

namespace ElbeLia.ReviewComments;

public class CommentsFloatableSidePanel : WpfElementHostSidePanel
{
    private readonly CommentsBrowserControl commentsBrowserControl;        
    public override int HeaderTotalHeight => 42;
    public override bool CanCollapse => false;
    public override string FloatingStateSetting => "CommentsFloatableSidePanelState";

    public void SelectAll()
    {
        this.commentsBrowserControl.SelectAll();
    }

    public CommentsFloatableSidePanel()
    {
        this.commentsBrowserControl = new CommentsBrowserControl();
        this.Content = this.commentsBrowserControl;
        this.Command = Zaldaren.Design.Commands.Command.GetCommand<SidePanelCommentsCommand>();
    }

    public override void OnParentDeactivate(object sender, EventArgs args)
    {
        // When the parent is deactivated, the browser control is treated as having lost focus, so
        // the main form's comments-focus flag is cleared.
        this.commentsBrowserControl.OnLostFocus();
    }
}
