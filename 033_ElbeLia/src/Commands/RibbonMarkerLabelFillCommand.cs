/*
 * Split-button ribbon command that fills the marker label with a solid color or a gradient.
 * Clicking the button re-applies the last fill color. Picking a popup color stores it as the last
 * color and applies it, while choosing a gradient applies it without changing the last color.
 * Popup and button are created lazily; the button draws a strip in the last fill color and, once
 * it exists, repaints when the formatter context reports a new last color. Dispose unsubscribes
 * and releases both controls.
 */
using System;
using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Drawing;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Ribbon.Popups;

namespace ElbeLia.Commands;

public sealed class RibbonMarkerLabelFillCommand : 
	Zaldaren.Design.Commands.Ribbon.RibbonShapeBaseCommand,
	Zaldaren.Windows.Forms.Commands.IRibbonPopupCommand,
	Zaldaren.Windows.Forms.Commands.IRibbonWidgetCommand
{
	private RibbonCustomButton button;
	private ShapeFillRibbonPopup popup;
	public override string Text => ElbeLia.Properties.Resources.LabelFill;
	public override string ToolTipTitle => ElbeLia.Properties.Resources.LabelFillToolTip;

	#region IBaseCommand Members

	protected override void OnExecute(params object[] values)
	{
		exFormatterContext.LabelFillColor = exFormatterContext.MarkerLabelLastFillColor;
	}

	protected override void OnUpdate()
	{
		Visible = true;
		Enabled = true;
	}

	private void popup_ColorPicked(object sender, Zaldaren.Design.UI.Ribbon.Popups.ThemeColorContextEventArgs e)
	{
		// Only picks tagged "MarkerFillColor", the context the popup is built with, are applied.
		if (e.ColorContext == "MarkerFillColor")
		{
			using (UndoManager.BeginUndoGrouping(ElbeLia.Properties.Resources.FillEffects))
			{
				exFormatterContext.MarkerLabelLastFillColor = e.Color;
				exFormatterContext.LabelFillColor = e.Color;
			}
		}
	}

	private void popup_GradientSelected(object sender, Zaldaren.Design.UI.Ribbon.Popups.GradientEventArgs e)
	{
		using (UndoManager.BeginUndoGrouping(ElbeLia.Properties.Resources.FillEffects))
		{
			// A gradient whose first two colors match becomes a solid fill. The return leaves the
			// using block, which still closes the undo group. Example: Color1 and Color2 red with
			// Color3 blue gives a plain red fill, and Color3 is ignored.
			if (e.Color1 == e.Color2)
			{
				exFormatterContext.LabelFillColor = e.Color1;
				return;
			}
			// Otherwise type, angle and all three colors pass through unchanged, and the last fill
			// color is not touched.
			exFormatterContext.SetMarkerLabelGradientFill(
				e.Type,
				e.Angle,
				e.Color1,
				e.Color2,
				e.Color3
			);
		}
	}
	#endregion

	public Zaldaren.Windows.Forms.Ribbon.RibbonButton Button
	{
		get
		{
			if (button == null)
			{
				// The button is wired to Popup, so reading Button also builds the popup with both
				// its handlers.
				button = new RibbonCustomButton { DropDownStyle = DropDownStyle.SplitButton, Command = this, Popup = Popup };
				button.Draw += new DrawEventHandler(button_Draw);

				exFormatterContext.MarkerLabelLastFillColorChanged += new EventHandler(FormatterContext_MarkerLabelLastFillColorChanged);
			}
			return button;
		}
	}

	private void button_Draw(object sender, DrawEventArgs e)
	{
		// Disabled buttons get no strip. Without a current slide blue is used; otherwise the last
		// fill color is resolved against the theme colors and the color scheme.
		if (e.State != DrawState.Disabled)
		{
			Color itemColor;
			if (ProjectProvider.CurrentSlide != null)
			{
				ThemeColor c = exFormatterContext.MarkerLabelLastFillColor;
				itemColor = c.ToColor(ProjectProvider.CurrentThemeColors, Zaldaren.Design.UI.Ribbon.FormatterContext.ColorScheme);
			}
			else
			{
				itemColor = System.Drawing.Color.Blue;
			}

			using (Brush brush = new SolidBrush(itemColor.ToOpaqueColor()))
			{
				// Same 4-pixel bottom strip as the icon-color button: bounds of height 24 give an
				// offset of 20 and a strip along the last 4 rows.
				Rectangle r = e.Bounds;
				r.Offset(0, (r.Height - 4));
				r.Height = 4;
				e.Context.Graphics.FillRectangle(brush, r);
			}
		}
	}

	public Zaldaren.Windows.Forms.Ribbon.IRibbonPopup Popup
	{
		get
		{
			if (popup == null)
			{
				popup = new MarkerLabelFillRibbonPopup("MarkerFillColor");
				popup.ColorPicked += new ThemeColorContextEventHandler(popup_ColorPicked);
				popup.GradientSelected += new GradientEventHandler(popup_GradientSelected);
			}
			return popup;
		}
	}

	public WidgetBase Widget
	{
		get { return Button; }
	}

	/// <summary>
	/// Events is not set here, so the command keeps the base class's subscription.
	/// </summary>
	private RibbonMarkerLabelFillCommand()
	{
		Image = StockResources.GetSharedImage(StockImages.PaintBucketLabel16);
		QuickAccessKey = "LF";
	}


	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);
		// Unsubscription runs even when disposing is false or Button was never read. The new
		// delegate is removed because .NET matches handlers by target and method.
		exFormatterContext.MarkerLabelLastFillColorChanged -= new EventHandler(FormatterContext_MarkerLabelLastFillColorChanged);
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

	private void FormatterContext_MarkerLabelLastFillColorChanged(object sender, EventArgs e)
	{
		// Repaints the strip when the last fill color changes; ?. covers the case where the button
		// is not built yet.
		button?.InvalidateDrawing();
	}
}
