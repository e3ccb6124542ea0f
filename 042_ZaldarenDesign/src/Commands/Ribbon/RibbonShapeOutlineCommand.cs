/*
 * Sets the outline of the shapes being formatted. Clicking the button face reapplies the last used
 * line color, and its popup picks color, weight and dash. Each choice writes to FormatterContext
 * inside its own undo group. A picked color is also stored as the last line color, which the
 * button draws as a bar along its bottom edge and repaints whenever that color changes. The popup
 * and button are built lazily, the button taking the popup on its first read, and subclasses can
 * hook popup opening through OnBeforePopup.
 */
using System;
using System.Drawing;
using System.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Represents a ribbon command which when clicked on will set the outline of the selected shape in the stage.
/// </summary>
public class RibbonShapeOutlineCommand : RibbonShapeBaseCommand, IRibbonPopupCommand, IRibbonWidgetCommand
{
    /// <summary>
    /// Protected, so instances come only from derived classes.
    /// </summary>
    protected RibbonShapeOutlineCommand()
    {
        this.Image = StockResources.GetSharedImage(StockImages.ShapeBorderColor);
        this.QuickAccessKey = "SO";
    }

    #region Properties (2)

    public override string Text => Resources.RibbonShapeOutlineCommandText;

    public override string ToolTipTitle => Resources.RibbonShapeOutlineCommandToolTipTitle;

    #endregion

    #region Methods (4)

    /// <summary>
    /// Clicking the button face applies the stored last line color to the shapes being formatted.
    /// </summary>
    protected override void OnExecute(params object[] values)
    {
        using (UndoManager.BeginUndoGrouping(Resources.RibbonShapeOutlineCommandTransactionName))
            FormatterContext.LineColor = FormatterContext.LastLineColor;
    }

    protected override void OnUpdate()
    {
        // Always visible. Enabled only while a slide is being edited, at least one shape is being
        // formatted, outline support is anything other than False, and no dummy shape is among
        // them.
        this.Visible = true;

        if (EditingSlide)
        {
            this.Enabled = ProjectProvider.CurrentSlide is not null &&
                   FormatterContext.ShapesToFormat.Count > 0 &&
                   FormatterContext.SupportsEffect(VisualEffect.Outline) != BoolState.False &&
                   !FormatterContext.ShapesToFormat.OfType<IDummyShape>().Any();
        }
        else
        {
            this.Enabled = false;
        }
    }

    private void popup_ColorPicked(object sender, ThemeColorContextEventArgs e)
    {
        // Colors from any other color context are ignored; only the outline context passed to the
        // popup counts.
        if (e.ColorContext != FormatterContext.ColorContextOutlineColor) return;
        using (UndoManager.BeginUndoGrouping(Resources.RibbonShapeOutlineCommandTransactionName))
        {
            // Both the stored color and the applied color are set in one undo group, so the button
            // bar and the shapes change together.
            FormatterContext.LastLineColor = e.Color;
            FormatterContext.LineColor = e.Color;
        }
    }

    private void popup_WeightSelected(object sender, WeightEventArgs e)
    {
        using (UndoManager.BeginUndoGrouping(Resources.LineWidth))
            FormatterContext.LineWeight = e.Weight;
    }

    private void popup_DashSelected(object sender, DashEventArgs e)
    {
        using (UndoManager.BeginUndoGrouping(Resources.DashStyle))
            FormatterContext.LineDashType = e.DashType;
    }

    #endregion

    #region IRibbonPopupCommand Members (1)

    private ShapeOutlineRibbonPopup popup;
    private RibbonCustomButton button;

    /// <summary>
    /// Building the button also builds the popup and subscribes to LastLineColorChanged, which
    /// Dispose removes.
    /// </summary>
    public RibbonButton Button
    {
        get
        {
            if (button is not null) return button;
            this.button = new RibbonCustomButton { Command = this, DropDownStyle = DropDownStyle.Button, Popup = this.Popup };
            this.button.Draw += this.button_Draw;
            FormatterContext.LastLineColorChanged += FormatterContext_LastLineColorChanged;
            return button;
        }
    }

    private void button_Draw(object sender, DrawEventArgs e)
    {
        // Nothing extra is drawn in the pressed state.
        if (e.State == DrawState.Pressed) return;

        // With no current slide the bar is drawn blue; otherwise the last line color is resolved
        // against the current theme colors and color scheme.
        Color lineColor = ProjectProvider.CurrentSlide is not null
            ? FormatterContext.LastLineColor.ToColor(ProjectProvider.CurrentThemeColors,
                FormatterContext.ColorScheme)
            : Color.Blue;

        using (Brush brush = new SolidBrush((lineColor).ToOpaqueColor()))
        {
            Rectangle bounds = e.Bounds;
            // Shifting down by the height minus 4 and then setting height 4 leaves a 4-pixel bar
            // on the bottom edge. Bounds at y 10 with height 32 become y 38 with height 4.
            bounds.Offset(0, bounds.Height - 4);
            bounds.Height = 4;
            e.Context.Graphics.FillRectangle(brush, bounds);
        }
    }

    /// <summary>
    /// Returns the popup provider for the command.
    /// </summary>
    /// <value>The popup provider.</value>
    public Zaldaren.Windows.Forms.Ribbon.IRibbonPopup Popup
    {
        get
        {
            if (this.popup is not null) return this.popup;
            // Uses the same outline color context that popup_ColorPicked checks against.
            this.popup = new ShapeOutlineRibbonPopup(FormatterContext.ColorContextOutlineColor);
            this.popup.ColorPicked += this.popup_ColorPicked;
            this.popup.WeightSelected += this.popup_WeightSelected;
            this.popup.DashSelected += this.popup_DashSelected;

            this.popup.BeforePopup += this.popup_BeforePopup;
            return this.popup;
        }
    }

    private void popup_BeforePopup(object sender, BeforePopupEventArgs e)
    {
        this.OnBeforePopup(e);
    }

    /// <summary>
    /// Called just before the popup opens; does nothing here and exists for subclasses to override.
    /// </summary>
    protected virtual void OnBeforePopup(BeforePopupEventArgs e) { }

    #endregion

    #region IRibbonWidgetCommand Members (1)

    /// <summary>
    /// Returns the widget for the command.
    /// </summary>
    public WidgetBase Widget => this.Button;

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // Unsubscribed on every Dispose call, even when disposing is false, before the early
        // return.
        FormatterContext.LastLineColorChanged -= FormatterContext_LastLineColorChanged;
        if (!disposing) return;
        if (this.popup is not null)
        {
            this.popup.Dispose();
            this.popup = null;
        }

        if (this.button is null) return;
        this.button.Dispose();
        this.button = null;
    }

    private void FormatterContext_LastLineColorChanged(object sender, EventArgs e)
    {
        // Repaints the button face only if the button has been built.
        this.button?.InvalidateDrawing();
    }

    #endregion
}
