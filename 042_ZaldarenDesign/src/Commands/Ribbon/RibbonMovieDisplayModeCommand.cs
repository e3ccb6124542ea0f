/*
 * Ribbon command that exposes a combo box for the video display mode. It serves as its own
 * IVideoDisplayMode, which reads and writes the mode through the formatter context. Each update
 * refreshes the combo box if it exists. Setting the mode also refreshes the RibbonPlayMovie
 * command. The combo box is created on first access and disposed with the command.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonMovieDisplayModeCommand : RibbonAnimationBase, IRibbonWidgetCommand, ICommand, IVideoDisplayMode
{
    private RibbonMovieDisplayModeCombo combobox;

    internal RibbonMovieDisplayModeCommand()
    {
        base.Image = Zaldaren.Resources.StockResources.GetSharedImage(StockImages.VideoPlayerCommand);
        base.QuickAccessKey = "W";
    }

    public override string Text => Zaldaren.Design.Properties.Resources.ShowVideoColon;

    public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.ShowVideoToolTipTitle;

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // The combo box exists only after ComboBox or Widget has been read, so earlier updates
        // skip it.
        if (combobox != null)
        {
            combobox.Update();
        }
    }

    /// <summary>
    /// Passes this command both to the constructor and as the combo's Command property.
    /// </summary>
    public RibbonMovieDisplayModeCombo ComboBox => combobox ?? (combobox = new RibbonMovieDisplayModeCombo(this)
    {
        Command = this
    });

    public WidgetBase Widget => ComboBox;

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        if (disposing && combobox != null)
        {
            combobox.Dispose();
            combobox = null;
        }
    }

    VideoDisplayMode IVideoDisplayMode.DisplayMode
    {
        get => FormatterContext.VideoDisplayMode;
        set
        {
            FormatterContext.VideoDisplayMode = value;
            // Refreshes the command registered as RibbonPlayMovie right after the mode changes.
            Command.GetCommand("RibbonPlayMovie").Update(null);
        }
    }
}
