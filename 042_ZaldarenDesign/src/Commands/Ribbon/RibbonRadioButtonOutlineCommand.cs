/*
 * Split ribbon button for radio-button outlines: a click reapplies the last line color, and its
 * popup sets either the line color or the line weight. Clicks and color picks run in an undo group
 * titled with the line-color text, and weight picks in one titled with the line-width text. The
 * first read of Button builds the button, its popup, and a subscription to the last-line-color
 * change that repaints the button's bottom strip. No OnUpdate is defined here, so enablement comes
 * from the shape base command.
 */
using System;
using System.Drawing;
using Zaldaren.Enums;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Drawing;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon
{
	public sealed class RibbonRadioButtonOutlineCommand : RibbonShapeBaseCommand, IRibbonPopupCommand, IRibbonWidgetCommand
	{
		private RibbonCustomButton button;
		private ShapeOutlineRibbonPopup popup;

		private RibbonRadioButtonOutlineCommand()
		{
			Image = StockResources.GetSharedImage(StockImages.RadioColor);
			QuickAccessKey = "RO";
		}
	
		public override string Text => Properties.Resources.RadioBorder;
	
		public override string ToolTipTitle => Properties.Resources.RadioBorderToolTipTitle;

		protected override void OnExecute(params object[] values)
		{
			using (CommandBase.UndoManager.BeginUndoGrouping(Properties.Resources.LineColor))
			{
				FormatterContext.RadioLineColor = FormatterContext.RadioButtonLastLineColor;
			}
		}

		private void popup_ColorPicked(object sender, ThemeColorContextEventArgs e)
		{
			// Only picks for the outline color context apply. The last line color is stored first,
			// so the strip and later clicks follow this pick.
			if (e.ColorContext == FormatterContext.ColorContextRadioOutlineColor)
				using (CommandBase.UndoManager.BeginUndoGrouping(Properties.Resources.LineColor))
				{
					FormatterContext.RadioButtonLastLineColor = e.Color;
					FormatterContext.RadioLineColor = e.Color;
				}
		}

		private void popup_WeightSelected(object sender, WeightEventArgs e)
		{
			using (CommandBase.UndoManager.BeginUndoGrouping(Properties.Resources.LineWidth))
			{
				// Only the applied weight changes; no last weight is kept, so a click on the
				// button never reapplies a weight.
				FormatterContext.RadioButtonLineWeight = e.Weight;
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
					FormatterContext.RadioButtonLastLineColorChanged += FormatterContext_RadioButtonLastLineColorChanged;
				}
				return button;
			}
		}

		/// <summary>
		/// Strip 4 pixels tall at the bottom of the bounds, in the last line color resolved against
		/// the drawing theme and made opaque, or blue when no slide is current. With bounds at y 0
		/// and height 20, it spans rows 16 to 19.
		/// </summary>
		private void button_Draw(object sender, DrawEventArgs e)
		{
			if (e.State != DrawState.Disabled)
			{
				Color color;
				if (ProjectProvider.CurrentSlide != null)
				{
					var lastColor = FormatterContext.RadioButtonLastLineColor;
					color = lastColor.ToColor(ProjectProvider.DrawingTheme).ToOpaqueColor();
				}
				else
					color = Color.Blue;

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
				if (popup == null)
				{
					popup = new RadioButtonOutlineRibbonPopup(FormatterContext.ColorContextRadioOutlineColor);
					popup.ColorPicked += popup_ColorPicked;
					popup.WeightSelected += popup_WeightSelected;
				}
				return popup;
			}
		}

		public WidgetBase Widget => Button;

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			// Unsubscribes whatever the value of disposing, matching the subscription made on the
			// first read of Button.
			FormatterContext.RadioButtonLastLineColorChanged -= FormatterContext_RadioButtonLastLineColorChanged;
			if (disposing)
			{
				if (popup is not null)
				{
					popup.Dispose();
					popup = null;
				}
				if (button is not null)
				{
					button.Dispose();
					button = null;
				}
			}
		}

		private void FormatterContext_RadioButtonLastLineColorChanged(object sender, EventArgs e)
		{
			// Nothing is repainted if the button was never built or has already been disposed.
			button?.InvalidateDrawing();
		}
	}
}
