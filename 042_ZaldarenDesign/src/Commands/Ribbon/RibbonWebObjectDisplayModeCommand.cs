/*
 * Ribbon combo box command for choosing how the selected web object is displayed. The combo box is
 * built on first access, refreshed on each update and disposed with the command. Setting the mode
 * through IVideoDisplayMode stores it in the formatter context. It then refreshes the related web
 * object commands, whose enabled state depends on that mode.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Ribbon.Items;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public class RibbonWebObjectDisplayModeCommand : RibbonAnimationBase, IRibbonWidgetCommand, IVideoDisplayMode
{
    protected RibbonWebObjectDisplayModeCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.OutlineFieldPictureRight);

        QuickAccessKey = "D";
    }

    public override string Text => Resources.ShowColon;

    public override string ToolTipTitle => Resources.ShowWebOjectToolTipTitle;

    protected override void OnExecute(params object[] values)
    {
    }

    /// <summary>
    /// Enabled is not set here, so it stays as the base update leaves it.
    /// </summary>
    protected override void OnUpdate()
    {
        base.OnUpdate();

        // Refreshes the combo box only if it was already built.
        combobox?.Update();
    }

    private RibbonMovieDisplayModeCombo? combobox;

    /// <summary>
    /// Built on first access and pointed back at this command.
    /// </summary>
    public RibbonMovieDisplayModeCombo ComboBox => combobox ??= new(this)
    {
        Command = this
    };

    public WidgetBase Widget => ComboBox;

    /// <summary>
    /// Base disposal runs first; the combo box is then disposed and cleared.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing && combobox is not null)
        {
            combobox.Dispose();
            combobox = null;
        }
    }

    #region IVideoDisplayMode Members

    VideoDisplayMode IVideoDisplayMode.DisplayMode
    {
        get => FormatterContext.WebObjectDisplayMode;
        set
        {
            // The mode is stored before UpdateCommands runs, so those commands read the new mode
            // when they update.
            FormatterContext.WebObjectDisplayMode = value;
            UpdateCommands();
        }
    }
    #endregion

    /// <summary>
    /// Updates any related commands based upon the currently selected mode.
    /// </summary>
    protected virtual void UpdateCommands()
    {
        // Looks up each dependent command by name and asks it to re-evaluate, e.g. switching to a
        // new browser window lets the browser-only commands enable.
        Command.GetCommand("RibbonWebObjectPlayAutomatically").Update();
        Command.GetCommand("RibbonWebObjectBrowserLabel").Update();
        Command.GetCommand("RibbonWebObjectBrowserControls").Update();
        Command.GetCommand("RibbonWebObjectWindowSize").Update();
        Command.GetCommand("RibbonWebObjectLoadMode").Update();
    }
}
