/*
 * Check-box outline popup: it reuses the shape outline popup with the dashes item and the weight
 * submenu removed. It wires check-box-specific commands and reads the current colour from the
 * check-box outline.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class CheckBoxOutlineRibbonPopup : ShapeOutlineRibbonPopup
{
    protected override void InitializeComponent ()
    {
        base.InitializeComponent ();
        // These removals depend on the base having already built the menu, so they must stay after
        // base.InitializeComponent.
        this.Menu.Items.Remove (this.DashesMenuItem);
        this.WeightsMenuItem.Items.Remove (this.WeightMenu);
    }

    protected override ICommand GetOutlineColorNoneCommandInstance ()
    {
        return Command.GetCommand (nameof (CommandIds.CheckBoxOutlineColorNone));
    }

    protected override ICommand GetMoreOutlineColorsCommandInstance ()
    {
        return Command.GetCommand (nameof (CommandIds.MoreCheckBoxOutlineColors));
    }

    protected override ICommand GetEyeDropperCommandInstance ()
    {
        return Command.GetCommand (nameof (CommandIds.EyeDropperCheckBoxOutlineColor));
    }

    protected override ThemeColor GetCurrentColor ()
    {
        return FormatterContext.CheckBoxOutlineColor;
    }

    #region Creation and Cleanup
    /// <summary>
    /// The single-argument form turns live preview on.
    /// </summary>
    public CheckBoxOutlineRibbonPopup (string context) : this (context, true) {}
    public CheckBoxOutlineRibbonPopup (string context, bool supportLivePreview) : base (context, supportLivePreview) {}
    #endregion
}
