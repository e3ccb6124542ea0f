using System.Drawing;
using System.Linq;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using RibbonButton = Zaldaren.Windows.Forms.Ribbon.RibbonButton;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Provides the base <see cref="RibbonButton"/> class to format the fill of a shape
/// </summary>
public class RibbonShapeFillCommand : RibbonShapeBaseCommand, IRibbonPopupCommand, IRibbonWidgetCommand
{
    private RibbonCustomButton button;
    private ShapeFillRibbonPopup popup;

    /// <summary>
    /// Constructor for a <see cref="RibbonShapeFillCommand"/>.
    /// </summary>
    protected RibbonShapeFillCommand()
    {
        Image = Resources.StockResources.GetSharedImage(Resources.StockImages.FormatPainter);
        QuickAccessKey = "SF";
    }

    /// <summary>
    /// Gets the text.
    /// </summary>
    /// <value>The text.</value>
    public override string Text => Properties.Resources.RibbonShapeFillCommandText;

    /// <summary>
    /// Gets the tool tip title.
    /// </summary>
    /// <value>The tool tip title.</value>
    public override string ToolTipTitle => Properties.Resources.RibbonShapeFillCommandToolTipTitle;

    /// <summary>
    /// Called when executing this instance.
    /// </summary>
    protected override void OnExecute(params object[] values)
    {
        // Executing the main button part reapplies the last used fill colour as one undoable step.
        using (UndoManager.BeginUndoGrouping(Properties.Resources.RibbonShapeFillCommandTransactionName))
            FormatterContext.FillColor = FormatterContext.LastFillColor;
    }

    /// <summary>
    /// Called when updating this instance.
    /// </summary>
    protected override void OnUpdate()
    {
        Visible = true;
        if (EditingSlide)
        {
            // The command is disabled when fill support is mixed across the selection or any dummy
            // shape is selected.
            Enabled = ProjectProvider.CurrentSlideBase != null && FormatterContext.ShapesToFormat.Count > 0
                                                               && FormatterContext.SupportsEffect(VisualEffect.Fill) != BoolState.Indeterminate
                                                               && !FormatterContext.ShapesToFormat.OfType<IDummyShape>().Any();

            if (Enabled)
            {
                var shapes = FormatterContext.ShapesToFormat;
                if (shapes.Count > 0)
                {
                    // At least one selected shape must not be a line; a selection of only lines
                    // leaves the command disabled.
                    foreach (var shape in shapes)
                    {
                        if (shape is ILineShape)
                            continue;

                        Enabled = true;
                        return;
                    }
                }

                Enabled = false;
            }
        }
        else Enabled = false;
    }

    private void popup_ColorPicked(object sender, ThemeColorContextEventArgs e)
    {
        // Colours picked for another colour context are ignored, so only the fill colour context
        // changes the fill.
        if (e.ColorContext != FormatterContext.ColorContextFillColor)
            return;

        using (UndoManager.BeginUndoGrouping(Properties.Resources.RibbonShapeFillCommandTransactionName))
        {
            // LastFillColor is set first so the button's colour strip and later Execute calls use
            // the same colour that was just applied.
            FormatterContext.LastFillColor = e.Color;
            FormatterContext.FillColor = e.Color;
        }
    }

    private void popup_TextureSelected(object sender, TextureEventArgs e)
    {
        using (UndoManager.BeginUndoGrouping(Properties.Resources.RibbonShapeFillCommandTransactionName))
        {
            FormatterContext.SetPictureFill(e.Filename, true);
        }
    }

    private void popup_GradientSelected(object sender, GradientEventArgs e)
    {
        using (UndoManager.BeginUndoGrouping(Properties.Resources.RibbonShapeFillCommandTransactionName))
        {
            // A gradient of type None is treated as a plain fill with the first colour.
            if (e.Type == GradientType.Default)
                FormatterContext.FillColor = e.Color1;
            else
                FormatterContext.SetGradientFill(e.Type, e.Angle, e.Color1, e.Color2, e.Color3);
        }
    }

    /// <summary>
    /// Gets the button.
    /// </summary>
    /// <value>The button.</value>
    public RibbonButton Button => button ??= CreateButtonInstance();

    /// <summary>
    /// Creates an instance of the <see cref="RibbonCustomButton"/> that is bound to this command.
    /// </summary>
    /// <returns></returns>
    protected virtual RibbonCustomButton CreateButtonInstance()
    {
        var buttonInstance = new RibbonCustomButton
        {
            Command = this,
            DropDownStyle = DropDownStyle.Integral,
            Popup = Popup
        };
        buttonInstance.Draw += button_Draw;
        // The handler is hooked only when the button is created, and is removed in Dispose whether
        // or not disposing is true.
        FormatterContext.LastFillColorChanged += FormatterContext_LastFillColorChanged;
        return buttonInstance;
    }

    private void button_Draw(object sender, DrawEventArgs e)
    {
        // A disabled button shows no colour strip.
        if (e.State == DrawState.Disabled)
            return;

        using Brush b = new SolidBrush(GetFillColor().ToOpaqueColor());
        var rectangle = e.Bounds;
        // The bounds are moved down by their height minus 4 and cut to 4 pixels high, so the strip
        // fills the bottom 4 pixels; with a 32-pixel button it covers rows 28 to 31.
        rectangle.Offset(0, rectangle.Height - 4);
        rectangle.Height = 4;
        e.Context.Graphics.FillRectangle(b, rectangle);
    }

    /// <summary>
    /// Gets the fill color.
    /// </summary>
    /// <returns>Color.</returns>
    protected virtual Color GetFillColor()
    {
        // Without a current slide there are no theme colours to resolve against, so a fixed blue
        // is shown.
        if (ProjectProvider.CurrentSlide != null)
            return FormatterContext.LastFillColor.ToColor(ProjectProvider.CurrentThemeColors, FormatterContext.ColorScheme);

        return Color.Blue;
    }

    /// <summary>
    /// Gets the popup.
    /// </summary>
    /// <value>The popup.</value>
    public IRibbonPopup Popup => popup ??= CreatePopupInstance();

    /// <summary>
    /// Creates an instance of the drop down popup that is bound to this command.
    /// </summary>
    /// <returns></returns>
    protected virtual ShapeFillRibbonPopup CreatePopupInstance()
    {
        var shapeFillRibbonPopup = new ShapeFillRibbonPopup(FormatterContext.ColorContextFillColor, true, false);
        shapeFillRibbonPopup.ColorPicked += popup_ColorPicked;
        shapeFillRibbonPopup.TextureSelected += popup_TextureSelected;
        shapeFillRibbonPopup.GradientSelected += popup_GradientSelected;
        shapeFillRibbonPopup.BeforePopup += popup_BeforePopup;
        return shapeFillRibbonPopup;
    }

    private void popup_BeforePopup(object sender, BeforePopupEventArgs e) => OnBeforePopup(e);

    /// <summary>
    /// Called before popup.
    /// </summary>
    /// <param name="e">The <see cref="BeforePopupEventArgs"/> instance containing the event data.</param>
    protected virtual void OnBeforePopup(BeforePopupEventArgs e)
    {
    }

    /// <summary>
    /// Gets the widget
    /// </summary>
    /// <value></value>
    public WidgetBase Widget => Button;

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        FormatterContext.LastFillColorChanged -= FormatterContext_LastFillColorChanged;
        if (!disposing)
            return;

        popup?.Dispose();
        popup = null;

        button?.Dispose();
        button = null;
    }

    /// <summary>
    /// Redraws the colour strip whenever the last fill colour changes; it does nothing before the
    /// button exists.
    /// </summary>
    private void FormatterContext_LastFillColorChanged(object sender, System.EventArgs e) => button?.InvalidateDrawing();
}
