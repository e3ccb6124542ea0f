/*
 * Fill-colour popup for table cells, built on the shape fill popup with pictures and textures
 * turned off. It lazily creates its own no-fill, eyedropper and more-colours commands, and the
 * latter two report picks through NotifyColorPicked. Before each popup the no-fill entry's check
 * mark is refreshed. When no colour is set, gradients fall back to the default table style's
 * header colour.
 */
using System.Drawing;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Drawing;
using Zaldaren.Resources;
using Zaldaren.Ribbon;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands.TableCommands;

internal sealed class TableFillRibbonPopup : ShapeFillRibbonPopup
{
    #region Fields

    /// <summary>
    /// Only GetFillColorNoneCommandInstance sets this field, and OnBeforePopup reads it without a
    /// null check, so that getter must run before any popup opens.
    /// </summary>
    private FillColorNoneCommand fillColorNoneCommand;
    private EyeDropperFillColorCommand eyeDropperFillColorCommand;
    private MoreFillColorsCommand moreFillColorsCommand;

    #endregion
    #region Properties

    /// <inheritdoc />
    public override ThemeColor GradientBaseColor
    {
        get
        {
            // When CurrentColor is Empty, the default table style's header colour becomes the
            // gradient base instead.
            var color = CurrentColor;
            if (color == ThemeColor.Empty)
                color = TableCommandContext.DefaultTableStyle.HeaderColor;

            return color.ToColor(ProjectProvider.DrawingTheme);
        }
    }

    /// <inheritdoc />
    protected override bool SupportsPictures => false;

    /// <inheritdoc />
    protected override bool SupportsTextures => false;

    #endregion
    #region Constructors

    public TableFillRibbonPopup()
        : base(FormatterContext.ColorContextNone, false, false) { }

    #endregion
    #region Methods

    /// <inheritdoc />
    protected override ICommand GetFillColorNoneCommandInstance()
    {
        // Each of the three getters creates its command once and returns the same instance on
        // later calls.
        return fillColorNoneCommand ?? (fillColorNoneCommand = new FillColorNoneCommand());
    }

    /// <inheritdoc />
    protected override ICommand GetEyeDropperCommandInstance()
    {
        return eyeDropperFillColorCommand ?? (eyeDropperFillColorCommand = new EyeDropperFillColorCommand(NotifyColorPicked));
    }

    /// <inheritdoc />
    protected override ICommand GetMoreFillColorsCommandInstance()
    {
        return moreFillColorsCommand ?? (moreFillColorsCommand = new MoreFillColorsCommand(NotifyColorPicked));
    }

    /// <inheritdoc />
    protected internal override void OnBeforePopup(BeforePopupEventArgs e)
    {
        // This is refreshed before the base handler runs, so the entry's check mark is current
        // when the popup shows.
        fillColorNoneCommand.UpdateCheckedState();

        base.OnBeforePopup(e);
    }

    /// <inheritdoc />
    protected override ThemeColor GetCurrentColor()
    {
        return CurrentColor;
    }

    #endregion
    #region Classes

    /// <summary>
    /// The attribute excludes this class from automatic command loading; the popup creates its
    /// instance itself.
    /// </summary>
    [SkipAutomaticCommandLoading]
    private sealed class FillColorNoneCommand : RibbonTableFormatCommandBase
    {
        #region Properties

        /// <inheritdoc />
        public override string Text => Zaldaren.Design.Properties.Resources.ShapeFillColorNoneCommandText;

        /// <inheritdoc />
        public override string ToolTipTitle => string.Empty;

        #endregion
        #region Constructors

        public FillColorNoneCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.ResetToOriginXandY);
            Ready = true;
        }

        #endregion
        #region Methods

        public void UpdateCheckedState()
        {
            // The entry is checked only when every selected cell has an empty fill. All over no
            // selected cells is true, so a table with no cell selection shows it checked, while no
            // table gives null and therefore false.
            Checked = TableShape?.Table.SelectedCells.All(cell => cell.Style.Background.FillColor == ThemeColor.Empty) == true;
        }

        /// <inheritdoc />
        protected override void OnCommandExecute(params object[] values)
        {
            if (TableShape is null)
                return;

            // The shape joins the undo group before its cell fill is reset to Empty, making the
            // reset a single undo step named after the command text.
            using (var undoGroup = UndoManager.BeginUndoGrouping(Text, null))
            {
                undoGroup.Add(TableShape);
                TableShape.SetCellStyle(ThemeColor.Empty, null);
            }
        }

        #endregion
    }

    #endregion
}
