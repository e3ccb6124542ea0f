/*
 * Ribbon popup with one menu holding the Copy and Duplicate commands, built in the constructor and
 * exposed through Menu.
 */
using System.ComponentModel;
using Zaldaren.Design.Commands;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

[ToolboxItem (false)]
public sealed class CopyRibbonPopup : RibbonPopup
{
    private RibbonMenu menu;

    #region UI
    void InitializeComponent ()
    {
        this.menu = new RibbonMenu ();
        // Each item is bound to a command looked up by its id name, so enabling and running it
        // follow that command.
        this.menu.Items.Add (new RibbonMenuItem (Command.GetCommand (nameof (CommandIds.Copy)), "", false));
        this.menu.Items.Add (new RibbonMenuItem (Command.GetCommand (nameof (CommandIds.Duplicate)), "", false));
        this.Items.Add (this.menu);
    }
    #endregion

    #region Properties

    public RibbonMenu Menu => this.menu;

    #endregion

    #region Creation and Cleanup

    public CopyRibbonPopup ()
    {
        this.InitializeComponent ();
    }

    /// <summary>
    /// The menu is disposed after the base, only on an explicit dispose, and nulled so a repeat
    /// call skips it.
    /// </summary>
    protected override void Dispose (bool disposing)
    {
        base.Dispose (disposing);
        if (disposing && this.menu != null)
        {
            this.menu.Dispose ();
            this.menu = null;
        }
    }
    #endregion
}
