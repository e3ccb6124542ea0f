using System.Windows.Forms;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Specifies command for character spacing.
/// </summary>
public sealed class RibbonFontSpacingCommand : RibbonFontBaseCommand, IRibbonPopupCommand
{
    private RibbonPopup? popup;

    /// <summary>
    /// No keyboard shortcut; the command is reached from the ribbon or quick access key.
    /// </summary>
    internal RibbonFontSpacingCommand()
    {
        Shortcut = Shortcut.None;
        Image = Zaldaren.Resources.Properties.Resources.CharacterSpacing;
        QuickAccessKey = "6";
    }

    /// <summary>
    /// Gets the description displayed in the
    /// contextual tab.
    /// </summary>
    public override string ToolTipTitle
    {
        get { return Properties.Resources.CharacterSpacingToolTip; }
    }

    /// <summary>
    /// Gets the Popup layout for this command.
    /// </summary>
    public IRibbonPopup Popup
    {
        // The popup is built on first access and owned by this command, which disposes it.
        get { return popup ??= new CharacterSpacingRibbonPopup(); }
    }

    protected override void Dispose( bool disposing )
    {
        base.Dispose( disposing );

        if( disposing && popup != null )
        {
            popup.Dispose();
            popup = null;
        }
    }
}
