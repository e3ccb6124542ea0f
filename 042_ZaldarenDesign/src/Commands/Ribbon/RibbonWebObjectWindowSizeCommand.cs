/*
 * Ribbon combo box command for the browser window size of the selected web object. The combo box
 * is built on first access, refreshed on each update and disposed with the command. The command is
 * enabled only when a project is open and the selected web object displays in a new browser
 * window. Values pass through IBrowserWindowSize straight to the formatter context.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Enums;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Ribbon.Items;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public class RibbonWebObjectWindowSizeCommand : RibbonAnimationBase, IRibbonWidgetCommand, IBrowserWindowSize
{
    protected RibbonWebObjectWindowSizeCommand()
    {
        QuickAccessKey = "W";
    }

    public override string Text => Resources.RibbonWebObjectWindowSizeCommandText;

    public override string ToolTipTitle => Resources.RibbonWebObjectWindowSizeCommandToolTip;

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        // A web object shown in the slide, or no selected web object, leaves the command disabled.
        Enabled = HasProject && FormatterContext.WebObject is not null && FormatterContext.WebObject.VideoDisplayMode == VideoDisplayMode.InNewBrowserWindow;

        // Refreshes the combo box only if it was already built.
        combobox?.Update();
    }

    private RibbonBrowserSizeComboBox? combobox;

    /// <summary>
    /// Built on first access and pointed back at this command.
    /// </summary>
    public RibbonBrowserSizeComboBox ComboBox => combobox ??= new(this)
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

    #region IBrowserWindowSize Members

    /// <summary>
    /// Reads and writes go straight to the formatter context's WebObjectWindowSize; the command
    /// keeps no copy of the value.
    /// </summary>
    BrowserWindowSize IBrowserWindowSize.BrowserWindowSize
    {
        get => FormatterContext.WebObjectWindowSize;
        set => FormatterContext.WebObjectWindowSize = value;
    }
    #endregion
}
