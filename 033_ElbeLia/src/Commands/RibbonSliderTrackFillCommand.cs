/*
 * Provides a ribbon split button that sets the fill of a slider track. Clicking it reapplies the
 * last chosen solid color; its drop-down popup applies a color, gradient or picture. The button
 * and popup are created lazily on first access. Creating the button also builds the popup and
 * subscribes to the context's last-fill-color change, so the button's color strip repaints. Popup
 * handlers wrap each change in an undo group, and Dispose tears down the subscription, popup and
 * button.
 */
namespace ElbeLia.Commands;

using Zaldaren;
using Zaldaren.Design;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Drawing;
using ElbeLia.Design.UI.Ribbon;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using System;
using System.Drawing;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.Items;
using Zaldaren.Design.UI.Ribbon;
using ElbeLia.Ribbon.Popups;

public sealed class RibbonSliderTrackFillCommand : RibbonShapeBaseCommand, IRibbonPopupCommand
{
    private RibbonCustomButton button;
    private ShapeFillRibbonPopup popup;

    private RibbonSliderTrackFillCommand()
    {
        Image = Zaldaren.Resources.StockResources.GetSharedImage(Zaldaren.Resources.StockImages.Background16);
        QuickAccessKey = "LF";
    }


    public override string Text => Properties.Resources.TrackFill;

    public override string ToolTipTitle => Properties.Resources.TrackFillToolTip;


    protected override void OnExecute(params object[] values)
    {
        // Clicking the main part reapplies the remembered color, which matches the strip drawn
        // under the button.
        exFormatterContext.TrackFillColor = exFormatterContext.SliderTrackLastFillColor;
    }

    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = true;
    }

    private void popup_ColorPicked(object sender, ThemeColorContextEventArgs e)
    {
        // Only picks tagged with the context string passed to the popup in Popup are handled; any
        // other pick is ignored.
        if (e.ColorContext == "SliderFillColor")
        {
            // Both assignments share one undo group, so a single undo reverts the remembered color
            // and the fill together.
            using (UndoManager.BeginUndoGrouping(Properties.Resources.FillEffects))
            {
                exFormatterContext.SliderTrackLastFillColor = e.Color;
                exFormatterContext.TrackFillColor = e.Color;
            }
        }
    }

    private void popup_GradientSelected(object sender, GradientEventArgs e)
    {
        using (UndoManager.BeginUndoGrouping(Properties.Resources.FillEffects))
        {
            // Two equal stops are applied as a plain solid fill. The return still leaves the using
            // block, so the undo group closes. The remembered color is not changed on this path.
            if (e.Color1 == e.Color2)
            {
                exFormatterContext.TrackFillColor = e.Color1;
                return;
            }
            exFormatterContext.SetSliderTrackGradientFill(e.Type, e.Angle, e.Color1, e.Color2, e.Color3);
        }
    }


    public RibbonButton Button
    {
        get
        {
            if (button == null)
            {
                button = new RibbonCustomButton
                {
                    Command = this,
                    DropDownStyle = Zaldaren.Ribbon.DropDownStyle.Button,
                    Popup = Popup
                };
                button.Draw += button_Draw;

                // This subscription is made once, together with the button, so strip repaints only
                // start after Button is first read.
                exFormatterContext.SliderTrackLastFillColorChanged += FormatterContext_SliderTrackLastFillColorChanged;
            }
            return button;
        }
    }

    void button_Draw(object sender, DrawEventArgs e)
    {
        if (e.State != DrawState.Disabled)
        {
            // When there is no current slide, the strip falls back to blue instead of resolving
            // the remembered theme color.
            Color drawColor = ProjectProvider.CurrentSlide switch
            {
                { } => exFormatterContext.SliderTrackLastFillColor.ToColor(ProjectProvider.CurrentThemeColors, FormatterContext.ColorScheme),
                _ => Color.Blue
            };

            using Brush brush = new SolidBrush(drawColor.ToOpaqueColor());
            var bounds = e.Bounds;
            // Moves the rectangle down to its bottom 4 pixels: for bounds at y=10 with height 20,
            // the strip covers y=26 to 30.
            bounds.Offset(0, bounds.Height - 4);
            bounds.Height = 4;
            e.Context.Graphics.FillRectangle(brush, bounds);
        }
    }

    public IRibbonPopup Popup
    {
        get
        {
            if (popup == null)
            {
                popup = new SliderTrackFillRibbonPopup("SliderFillColor");
                popup.ColorPicked += popup_ColorPicked;
                popup.GradientSelected += popup_GradientSelected;
                popup.TextureSelected += popup_TextureSelected;
            }
            return popup;
        }
    }

    void popup_TextureSelected(object sender, TextureEventArgs e)
    {
        using (UndoManager.BeginUndoGrouping(Properties.Resources.FillEffects))
            exFormatterContext.SetSliderTrackPictureFill(e.Filename, true);
    }

    public Zaldaren.Ribbon.Items.WidgetBase Widget
    {
        get { return Button; }
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        // Runs whether or not disposing is true; removing a handler that was never added has no
        // effect.
        exFormatterContext.SliderTrackLastFillColorChanged -= FormatterContext_SliderTrackLastFillColorChanged;

        if (disposing)
        {
            if (popup != null)
            {
                popup.Dispose();
                popup = null;
            }

            if (button != null)
            {
                button.Dispose();
                button = null;
            }
        }
    }

    private void FormatterContext_SliderTrackLastFillColorChanged(object sender, EventArgs e)
    {
        // The null check covers changes raised after Dispose has cleared the button.
        button?.InvalidateDrawing();
    }
}
