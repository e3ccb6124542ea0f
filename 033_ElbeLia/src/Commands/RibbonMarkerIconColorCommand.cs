/*
 * Split-button ribbon command for the marker icon color. Clicking the button re-applies the last
 * color; picking in the popup sets both the last color and the current icon color in one undo
 * group. The popup and button are created lazily, and the button takes the popup and draws a strip
 * in the last color. The Button getter also subscribes to the formatter context's last-color
 * change so the strip is invalidated. Dispose unsubscribes and releases both controls.
 */
using System;
using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Ribbon.Popups;

namespace ElbeLia.Commands;

public sealed class RibbonMarkerIconColorCommand :
	Zaldaren.Design.Commands.BaseCommand,
	Zaldaren.Windows.Forms.Commands.IRibbonPopupCommand,
	Zaldaren.Windows.Forms.Commands.IRibbonWidgetCommand
{
	private RibbonCustomButton button;
	private MarkerIconColorRibbonPopup popup;
	public override string Text => ElbeLia.Properties.Resources.IconColor;
	public override string ToolTipTitle => ElbeLia.Properties.Resources.IconColorToolTip;

	#region IBaseCommand Members

	protected override void OnExecute(params object[] values)
	{
		// Re-applies the stored last color without opening an undo group of its own.
		exFormatterContext.MarkerIconColor = exFormatterContext.LastMarkerIconColor;
	}

	protected override void OnUpdate()
	{
		Visible = true;
		Enabled = ProjectProvider.CurrentSlide != null;
	}

	private void popup_ColorPicked(object sender, Zaldaren.Design.UI.Ribbon.Popups.ThemeColorContextEventArgs e)
	{
		// The popup tags each pick with a context string; only picks carrying the
		// "MarkerIconColor" context given at construction are applied.
		if (e.ColorContext == "MarkerIconColor")
		{
			using (UndoManager.BeginUndoGrouping(ElbeLia.Properties.Resources.IconColor))
			{
				// Both properties are set inside the same group, so one undo reverts the last
				// color and the icon color together.
				exFormatterContext.LastMarkerIconColor = e.Color;
				exFormatterContext.MarkerIconColor = e.Color;
			}
		}
	}
	#endregion

	public Zaldaren.Windows.Forms.Ribbon.RibbonButton Button
	{
		get
		{
			if (button == null)
			{
				// The button is wired to Popup, so reading Button also creates the popup and its
				// ColorPicked handler.
				button = new RibbonCustomButton { DropDownStyle = DropDownStyle.SplitButton, Command = this, Popup = Popup };
				button.Draw += new DrawEventHandler(button_Draw);

				exFormatterContext.LastMarkerIconColorChanged += new EventHandler(FormatterContext_LastMarkerIconColorChanged);
			}
			return button;
		}
	}

	private void button_Draw(object sender, DrawEventArgs e)
	{
		// Disabled buttons get no strip. Without a current slide the strip is white; otherwise the
		// last color is resolved against the current theme colors and the color scheme.
		if (e.State != DrawState.Disabled)
		{
			Color itemColor;
			if (ProjectProvider.CurrentSlide != null)
			{
				ThemeColor c = exFormatterContext.LastMarkerIconColor;
				itemColor = c.ToColor(ProjectProvider.CurrentThemeColors, Zaldaren.Design.UI.Ribbon.FormatterContext.ColorScheme);
			}
			else
			{
				itemColor = System.Drawing.Color.White;
			}

			using (Brush brush = new SolidBrush(itemColor.ToOpaqueColor()))
			{
				// The strip covers the bottom 4 pixels of the bounds. For bounds at y=10 with
				// height 32, the offset is 28, giving y=38 with height 4, which ends at y=42, the
				// bottom edge.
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
				// The context string passed here must match the one checked in popup_ColorPicked,
				// or picks are ignored.
				popup = new MarkerIconColorRibbonPopup("MarkerIconColor", false, false);
				popup.ColorPicked += new ThemeColorContextEventHandler(popup_ColorPicked);
			}
			return popup;
		}
	}

	public WidgetBase Widget
	{
		get { return Button; }
	}

	private RibbonMarkerIconColorCommand()
	{
		Image = StockResources.GetSharedImage(StockImages.IconColor16);
		QuickAccessKey = "SO";
		Events = ProjectEvent.ShapeSelectionChanged | ProjectEvent.CurrentProjectChanged;
	}
	protected override void Dispose(bool disposing)
	{
		base.Dispose(disposing);
		// Unsubscription runs whether or not disposing is true and even if Button was never read.
		// The new delegate is removed because .NET matches handlers by target and method.
		exFormatterContext.LastMarkerIconColorChanged -= new EventHandler(FormatterContext_LastMarkerIconColorChanged);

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
	private void FormatterContext_LastMarkerIconColorChanged(object sender, EventArgs e)
	{
		// Invalidation makes the button repaint its strip with the new last color; ?. covers the
		// case where the button is not built yet.
		button?.InvalidateDrawing();
	}
}
