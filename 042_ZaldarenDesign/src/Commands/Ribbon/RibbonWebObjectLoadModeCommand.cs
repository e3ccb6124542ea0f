/*
 * Ribbon combo box command for choosing when the selected web object loads. The combo box is built
 * on first access, its selection is refreshed on each update, and it is disposed with the command.
 * Values pass through IPlayMovie to the formatter context's LoadWebObject, and every mode except
 * Custom is reported as supported.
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

public class RibbonWebObjectLoadModeCommand : RibbonAnimationBase, IRibbonWidgetCommand, IPlayMovie
{
    protected RibbonWebObjectLoadModeCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.FormattingInsertImageGallery);
        QuickAccessKey = "U";
    }

    public override string Text => Resources.LoadLabel;

    public override string ToolTipTitle => Resources.LoadWebObjectToolTipTitle;

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        var formatter = FormatterContext.WebObject;

        // Keeps the base update's decision and also requires a selected web object, so this line
        // can only disable the command, never enable it.
        Enabled = Enabled && formatter != null;

        // Refreshes the selection only if the combo box was already built, so an update never
        // creates it.
        if (combobox != null)
        {
            combobox.UpdateSelection();
        }
    }

    private PlayMovieComboBox? combobox;

    /// <summary>
    /// Built on first access and pointed back at this command.
    /// </summary>
    public PlayMovieComboBox ComboBox => combobox ??= new PlayMovieComboBox(this)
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

    #region IPlayMovie Members

    /// <summary>
    /// Reads and writes go straight to the formatter context; the command keeps no copy of the
    /// value.
    /// </summary>
    PlayMovie IPlayMovie.PlayMovie
    {
        get => FormatterContext.LoadWebObject;
        set => FormatterContext.LoadWebObject = value;
    }

    /// <summary>
    /// Determines whether the specified load mode is supported.
    /// </summary>
    /// <param name="mode">The mode.</param>
    /// <returns>
    ///     <c>true</c> if the specified play mode is supported; otherwise, <c>false</c>.
    /// </returns>
    bool IPlayMovie.SupportsPlayMovieMode(PlayMovie mode) => mode != PlayMovie.Custom;
    #endregion
}
