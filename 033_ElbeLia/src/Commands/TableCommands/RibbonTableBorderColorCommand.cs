/*
 * Provides the ribbon split button that picks the border color for the selected table: the button
 * shares a popup that holds the current theme color, and the button face gets a strip painted in
 * that color along its bottom edge. When the popup raises ColorPicked, the color is stored back on
 * the popup and the button is invalidated, so the next draw calls GetFillColor, which resolves the
 * color against the project's drawing theme. The popup's eyedropper and more-colors commands are
 * handed its NotifyColorPicked callback.
 */
namespace ElbeLia.Commands.TableCommands;

using System.Drawing;
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Drawing;
using Zaldaren.Ribbon;
using Zaldaren.Resources;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using DashType = Zaldaren.Enums.DashType;

/// <summary>
/// Represents the Table Border Color command.
/// </summary>
internal sealed class RibbonTableBorderColorCommand : RibbonShapeFillCommand
{
    public override string Text => Resources.RibbonTableBorderColorCommand;

    /// <summary>
    /// This casts Popup without checking its type, unlike GetFillColor.
    /// </summary>
    public ThemeColor ThemeColor => ((TableBorderColorPopup)this.Popup).CurrentColor;

    /// <inheritdoc />
    public override string ToolTipTitle => Resources.RibbonTableBorderColorCommandToolTip;

    public RibbonTableBorderColorCommand()
    {
        this.Image = StockResources.GetSharedImage(StockImages.TableBorderColor);
    }

    #region Protected/Internal

    protected override ShapeFillRibbonPopup CreatePopupInstance()
    {
        TableBorderColorPopup popupInstance = new();
        popupInstance.ColorPicked += this.PopupInstance_ColorPicked;
        return popupInstance;
    }

    protected override RibbonCustomButton CreateButtonInstance()
    {
        RibbonCustomButton button = new RibbonCustomButton
        {
            Command = this
        };
        button.DropDownStyle = DropDownStyle.TextAndPopup;
        // The button uses the command's own Popup, so the popup's color and the drawn strip stay
        // in step.
        button.Popup = this.Popup;
        button.Draw += this.RibbonButtonOnDraw;
        return button;
    }

    protected override Color GetFillColor()
    {
        // Falls back to Transparent when the popup is not the border popup.
        if (this.Popup is not TableBorderColorPopup borderColorPopup)
            return Color.Transparent;

        ThemeColor themeColor = borderColorPopup.CurrentColor;

        return themeColor.ToColor(ProjectProvider.DrawingTheme);
    }

    #endregion

    #region Private

    /// <summary>
    /// The color goes onto the popup first so that the redraw requested next already reads it
    /// through GetFillColor.
    /// </summary>
    private void PopupInstance_ColorPicked(object sender, ThemeColorContextEventArgs e)
    {
        ((TableBorderColorPopup)this.Popup).CurrentColor = e.Color;
        this.Button.InvalidateDrawing();
    }

    private void RibbonButtonOnDraw(object sender, DrawEventArgs drawEventArgs)
    {
        // A disabled button gets no color strip.
        if (drawEventArgs.State == Zaldaren.Ribbon.Rendering.DrawState.Disabled)
            return;

        // The bottom 4 pixels of the button: for bounds at y = 0 with height 32, the offset moves
        // the top to y = 28 and the height becomes 4, covering rows 28 to 31.
        Rectangle leftDropDownBounds = drawEventArgs.Bounds;
        leftDropDownBounds.Offset(0, leftDropDownBounds.Height - 4);
        leftDropDownBounds.Height = 4;

        using Brush fillBrush = new SolidBrush(this.GetFillColor().ToOpaqueColor());
        drawEventArgs.Context.Graphics.FillRectangle(fillBrush, leftDropDownBounds);
    }

    #endregion

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Enabled only while a slide is being edited and exactly one table shape is selected.
        this.Enabled = EditingSlide && TableCommandContext.TableShape is not null && !TableCommandContext.MultipleTableShapesSelected;
    }

    private sealed class TableBorderColorPopup : ShapeFillRibbonPopup
    {
        private EyeDropperFillColorCommand eyeDropperFillColorCommand;
        private MoreFillColorsCommand moreFillColorsCommand;

        /// <summary>
        /// Borders take a single solid color, so gradient, no-fill, picture and texture choices are
        /// turned off.
        /// </summary>
        protected override bool SupportsGradients => false;
        protected override bool SupportsNoFill => false;
        protected override bool SupportsPictures => false;
        protected override bool SupportsTextures => false;

        public TableBorderColorPopup()
            : base(FormatterContext.ColorContextNone, true, false)
        {
            // Each new popup starts on black.
            this.CurrentColor = ThemeColor.FromColor(Color.Black, 100000);
        }

        protected override ICommand GetEyeDropperCommandInstance()
        {
            // Created on first request and reused afterwards; both commands report back through
            // NotifyColorPicked.
            return this.eyeDropperFillColorCommand ??= new EyeDropperFillColorCommand(this.NotifyColorPicked);
        }

        protected override ICommand GetMoreFillColorsCommandInstance()
        {
            return this.moreFillColorsCommand ??= new MoreFillColorsCommand(this.NotifyColorPicked);
        }

        protected override ThemeColor GetCurrentColor()
        {
            return base.CurrentColor;
        }
    }
}
