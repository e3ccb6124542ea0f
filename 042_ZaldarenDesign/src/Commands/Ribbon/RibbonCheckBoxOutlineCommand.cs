using System;
using System.Drawing;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Drawing;
using Zaldaren.Resources;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Represents a command to change the outline color on a selected shape.
/// </summary>
public sealed class RibbonCheckBoxOutlineCommand : RibbonShapeBaseCommand, IRibbonPopupCommand
{
    /// <summary>
    /// Initializes a new instance of the <see cref="RibbonCheckBoxOutlineCommand" /> class.
    /// </summary>
    private RibbonCheckBoxOutlineCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.CircleAndLine);

        QuickAccessKey = "CB";
    }
    /// <summary>
    /// Gets the text associated with this command.
    /// </summary>
    /// <value>The text.</value>
    public override string Text => Resources.CheckBorder;

    /// <summary>
    /// Gets the tool tip title.
    /// </summary>
    /// <value>The tool tip title.</value>
    public override string ToolTipTitle => Resources.CheckBorderToolTip;

    protected override void OnExecute(params object[] values)
    {
        // Clicking the button body re-applies the last picked outline color without opening the
        // popup.
        FormatterContext.CheckLineColor = FormatterContext.CheckBoxLastLineColor;
    }

    /// <summary>
    /// Handles the ColorPicked event of the popup control.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="ThemeColorContextEventArgs" /> instance containing the event data.</param>
    private void popup_ColorPicked(object sender, ThemeColorContextEventArgs e)
    {
        // The popup event may carry a different color context; only the check box outline context
        // is handled here.
        if(e.ColorContext != FormatterContext.ColorContextCheckOutlineColor)
        {
            return;
        }

        // Both assignments share one undo group, so a single undo reverts the picked color.
        using(UndoManager.BeginUndoGrouping(Resources.LineColor))
        {
            // The last color is stored first, which is what the button face and the plain click
            // reuse.
            Design.UI.Ribbon.FormatterContext.CheckBoxLastLineColor = e.Color;
            Design.UI.Ribbon.FormatterContext.CheckLineColor = e.Color;
        }
    }

    /// <summary>
    /// Handles the WeightSelected event of the popup control.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="WeightEventArgs" /> instance containing the event data.</param>
    private void popup_WeightSelected(object sender, WeightEventArgs e)
    {
        // The weight change is applied outside any undo grouping opened here.
        Design.UI.Ribbon.FormatterContext.CheckBoxLineWeight = e.Weight;
    }

    private RibbonCustomButton button;

    /// <summary>
    /// Gets the ribbon button.
    /// </summary>
    /// <value>The ribbon button.</value>
    public RibbonButton Button
    {
        get
        {
            if(button is null)
            {
                // The button is created on first access and reused after that; its popup comes
                // from the Popup property, which is also built lazily.
                button = new RibbonCustomButton
                       {
                           Command = this,
                           DropDownStyle = DropDownStyle.Separate,
                           Popup = Popup
                       };


                button.Draw += button_Draw;
                // This subscription is tied to the button's creation, and Dispose removes it.
                FormatterContext.CheckBoxLastLineColorChanged += FormatterContext_CheckBoxLastLineColorChanged;
            }

            return button;
        }
    }

    /// <summary>
    /// Handles the Draw event of the button.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="DrawEventArgs" /> instance containing the event data.</param>
    private void button_Draw(object sender, DrawEventArgs e)
    {
        // Nothing is painted over a disabled button, so the color strip shows only when it is
        // enabled.
        if(e.State == DrawState.Disabled)
        {
            return;
        }

        Color colorToFill;

        // Without a current slide there are no theme colors to resolve against, so a fixed blue is
        // shown.
        if(ProjectProvider.CurrentSlide is not null)
        {
            ThemeColor themeColor = Design.UI.Ribbon.FormatterContext.CheckBoxLastLineColor;

            colorToFill = themeColor.ToColor(ProjectProvider.CurrentThemeColors, Design.UI.Ribbon.FormatterContext.ColorScheme);
        }
        else
        {
            colorToFill = Color.Blue;
        }

        // The color is made opaque so that a translucent outline color still shows as a solid
        // strip.
        using(Brush brush = new SolidBrush(colorToFill.ToOpaqueColor()))
        {
            var r = e.Bounds;

            // This moves the rectangle down to its bottom 4 pixels; for bounds of height 32 the
            // strip covers rows 28 to 31.
            r.Offset(0, r.Height - 4);
            r.Height = 4;

            e.Context.Graphics.FillRectangle(brush, r);
        }
    }

    private ShapeOutlineRibbonPopup popup;


    /// <summary>
    /// Gets the popup item.
    /// </summary>
    /// <returns>IRibbonPopup.</returns>
    public IRibbonPopup Popup
    {
        get
        {
            if(popup is null)
            {
                // The popup is built once and bound to the check box outline color context, which
                // popup_ColorPicked also checks.
                popup = new CheckBoxOutlineRibbonPopup(Design.UI.Ribbon.FormatterContext.ColorContextCheckOutlineColor);

                popup.ColorPicked += popup_ColorPicked;
                popup.WeightSelected += popup_WeightSelected;
            }

            return popup;
        }
    }
    public Zaldaren.Ribbon.Items.WidgetBase Widget => Button;

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        // The unsubscription runs on both the disposing and the finalizer paths, unlike the
        // disposal of the controls.
        FormatterContext.CheckBoxLastLineColorChanged -= FormatterContext_CheckBoxLastLineColorChanged;

        if(disposing)
        {
            if(popup is not null)
            {
                popup.Dispose();
                popup = null;
            }

            if(button is not null)
            {
                button.Dispose();
                button = null;
            }
        }
    }

    /// <summary>
    /// Handles the CheckBoxLastLineColorChanged event of the FormatterContext control.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    private void FormatterContext_CheckBoxLastLineColorChanged(object sender, EventArgs e)
    {
        // The button may not have been created yet, hence the null check.
        button?.InvalidateDrawing();
    }
}
