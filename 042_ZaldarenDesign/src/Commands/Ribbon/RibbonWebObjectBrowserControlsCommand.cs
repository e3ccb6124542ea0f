/*
 * Ribbon combo box command that reads and writes the selected web object's browser controls
 * setting through the formatter context. The combo box is built on first access to ComboBox or
 * Widget, refreshed on each update and disposed with the command. The command is enabled only when
 * a project is open and the selected web object displays in a new browser window. Executing it
 * does nothing; changes arrive through the explicit interface property.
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

public class RibbonWebObjectBrowserControlsCommand : RibbonAnimationBase, IRibbonWidgetCommand, IBrowserControls
{
    protected RibbonWebObjectBrowserControlsCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.ClipArt);

        QuickAccessKey = "C";
    }

    public override string Text => Resources.ControlsColon;

    public override string ToolTipTitle => Resources.WebObjectBrowserControlsToolTipTitle;

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        // A web object shown in the slide, or no selected web object, leaves the command disabled.
        Enabled = HasProject && FormatterContext.WebObject is not null && FormatterContext.WebObject.VideoDisplayMode == VideoDisplayMode.InNewBrowserWindow;

        // Refreshes the combo box only if it was already built, so an update never creates it.
        if (combobox is not null)
            combobox.Update();
    }

    private RibbonBrowserControlsComboBox? combobox;

    /// <summary>
    /// Built on first access and pointed back at this command.
    /// </summary>
    public RibbonBrowserControlsComboBox ComboBox => combobox ??= new(this)
    {
        Command = this
    };

    public WidgetBase Widget => ComboBox;

    /// <summary>
    /// Base disposal runs first; the combo box is then disposed and cleared, so a later access
    /// would build a new one.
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

    #region IBrowserControls Members

    /// <summary>
    /// Reads and writes go straight to the formatter context; the command keeps no copy of the
    /// value.
    /// </summary>
    BrowserControls IBrowserControls.BrowserControls
    {
        get => FormatterContext.WebObjectBrowserControls;
        set => FormatterContext.WebObjectBrowserControls = value;
    }
    #endregion
}
