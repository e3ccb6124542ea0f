/*
 * Split ribbon button for radio-button color: a click reapplies the last chosen color, and the
 * drop-down popup picks a new one. The first read of Button creates the button, reads Popup to
 * build the popup, and subscribes to the formatter's last-color change, which repaints the
 * button's color strip. Each color write runs inside an undo group named after the radio color, so
 * one pick or click undoes as one step.
 */
using System;
using System.Drawing;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon
{
	public sealed class RibbonRadioButtonColorCommand : BaseCommand, IRibbonPopupCommand, IRibbonWidgetCommand
	{
		private RibbonCustomButton button;
		private RadioButtonColorRibbonPopup popup;

		private RibbonRadioButtonColorCommand()
		{
			Image = StockResources.GetSharedImage(StockImages.RadioColor);
			QuickAccessKey = "RC";

			Events = ProjectEvent.CurrentProjectChanged
				| ProjectEvent.ShapeSelectionChanged;
		}
	
		public override string Text => Properties.Resources.RadioColor;
	
		public override string ToolTipTitle => Properties.Resources.RadioColorToolTipTitle;

		protected override void OnExecute(params object[] values)
		{
			using (CommandBase.UndoManager.BeginUndoGrouping(Properties.Resources.RadioColor))
			{
				FormatterContext.RadioButtonColor = FormatterContext.LastRadioButtonColor;
			}
		}
	
		protected override void OnUpdate()
		{
			Visible = true;
			Enabled = ProjectProvider.CurrentSlide != null;
		}

		private void popup_ColorPicked(object sender, ThemeColorContextEventArgs e)
		{
			// Only picks made for the radio-button color context are applied; picks for other
			// contexts are ignored. The last color is stored before the applied color, so the
			// button strip and the next click both reuse this pick.
			if (e.ColorContext == FormatterContext.ColorContextRadioButtonColor)
				using (CommandBase.UndoManager.BeginUndoGrouping(Properties.Resources.RadioColor))
				{
					FormatterContext.LastRadioButtonColor = e.Color;
					FormatterContext.RadioButtonColor = e.Color;
				}
		}

		public RibbonButton Button
		{
			get
			{
				if (button == null)
				{
					button = new RibbonCustomButton { Command = this, DropDownStyle = DropDownStyle.Integral, Popup = Popup };
					button.Draw += button_Draw;
					FormatterContext.LastRadioButtonColorChanged += FormatterContext_LastRadioButtonColorChanged;
				}
				return button;
			}
		}

		private void button_Draw(object sender, DrawEventArgs e)
		{
			// Draws a 4-pixel strip along the bottom edge of the button. For bounds at y 0 with
			// height 32, the offset moves the top to y 28 and the height becomes 4, covering rows
			// 28 to 31. White is drawn when no slide is current.
			if (e.State != DrawState.Disabled)
			{
				Color color;
				if (ProjectProvider.CurrentSlide is not null)
				{
					var lastColor = FormatterContext.LastRadioButtonColor;
					// The theme-relative color is resolved against the drawing theme and made
					// opaque, so any transparency in it does not fade the strip.
					color = lastColor.ToColor(ProjectProvider.DrawingTheme).ToOpaqueColor();
				}
				else
				{
					color = Color.White;
				}
				using (Brush b = new SolidBrush(color))
				{
					var rectangle = e.Bounds;
					rectangle.Offset(0, rectangle.Height - 4);
					rectangle.Height = 4;
					e.Context.Graphics.FillRectangle(b, rectangle);
				}
			}
		}
		
		public IRibbonPopup Popup
		{
			get
			{
				if (popup is null)
				{
					popup = new RadioButtonColorRibbonPopup(FormatterContext.ColorContextRadioButtonColor, false, false);
					popup.ColorPicked += popup_ColorPicked;
				}
				return popup;
			}
		}

		public WidgetBase Widget => Button;

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			// Unsubscribes whatever the value of disposing, removing the handler added on the
			// first read of Button.
			FormatterContext.LastRadioButtonColorChanged -= FormatterContext_LastRadioButtonColorChanged;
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

		private void FormatterContext_LastRadioButtonColorChanged(object sender, EventArgs e)
		{
			// The null-conditional call skips repainting when the button was never built or has
			// already been disposed.
			button?.InvalidateDrawing();
		}
	}
}
