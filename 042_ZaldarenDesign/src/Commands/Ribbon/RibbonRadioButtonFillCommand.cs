/*
 * Split ribbon button that sets the fill of radio buttons. A click reapplies the last fill color,
 * and the popup offers colors, gradients and textures, each applied in an undo group titled with
 * the fill-effects text. The first read of Button creates the button, its popup and a subscription
 * to the last-fill-color change, which repaints the button's color strip. OnUpdate sets the
 * command visible and enabled without calling the base, so the shape base command's rules do not
 * apply here.
 */
using System;
using System.Drawing;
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
	public sealed class RibbonRadioButtonFillCommand : RibbonShapeBaseCommand, IRibbonPopupCommand, IRibbonWidgetCommand
	{
		private RibbonCustomButton button;
		private ShapeFillRibbonPopup popup;

		private RibbonRadioButtonFillCommand()
		{
			Image = StockResources.GetSharedImage(StockImages.RadioFill);
			QuickAccessKey = "RF";
		}
	
		public override string Text => Properties.Resources.RadioFill;
	
		public override string ToolTipTitle => Properties.Resources.RadioFillToolTipTitle;

		protected override void OnExecute(params object[] values)
		{
			using (CommandBase.UndoManager.BeginUndoGrouping(Properties.Resources.FillEffects))
			{
				FormatterContext.RadioFillColor = FormatterContext.RadioButtonLastFillColor;
			}
		}
	
		protected override void OnUpdate()
		{
			Visible = true;
			Enabled = true;
		}

		public RibbonButton Button
		{
			get
			{
				if (button == null)
				{
					button = new RibbonCustomButton { Command = this, DropDownStyle = DropDownStyle.Integral, Popup = Popup };
					button.Draw += button_Draw;
					FormatterContext.RadioButtonLastFillColorChanged += FormatterContext_RadioButtonLastFillColorChanged;
				}
				return button;
			}
		}

		/// <summary>
		/// Paints a 4-pixel strip at the bottom of the bounds. For height 24 at y 0, it covers rows
		/// 20 to 23.
		/// </summary>
		private void button_Draw(object sender, DrawEventArgs e)
		{
			if (e.State != DrawState.Disabled)
			{
				Color color;
				if (ProjectProvider.CurrentSlide != null)
				{
					var lastColor = FormatterContext.RadioButtonLastFillColor;
					// The last fill color is resolved against the current theme colors and the
					// formatter's color scheme, then made opaque.
					color = lastColor.ToColor(ProjectProvider.CurrentThemeColors, FormatterContext.ColorScheme).ToOpaqueColor();
				}
				else
				{
					// Blue is drawn when no slide is current.
					color = Color.Blue;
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
				if (popup == null)
				{
					popup = new RadioButtonFillRibbonPopup(FormatterContext.ColorContextRadioFillColor);
					popup.ColorPicked += popup_ColorPicked;
					popup.GradientSelected += popup_GradientSelected;
					popup.TextureSelected += popup_TextureSelected;
				}
				return popup;
			}
		}
		private void popup_ColorPicked(object sender, ThemeColorContextEventArgs e)
		{
			// Picks for other color contexts are ignored. Only color picks update the last fill
			// color, so after a gradient or texture the next click still repeats the last picked
			// color.
			if (e.ColorContext == FormatterContext.ColorContextRadioFillColor)
				using (CommandBase.UndoManager.BeginUndoGrouping(Properties.Resources.FillEffects))
				{
					FormatterContext.RadioButtonLastFillColor = e.Color;
					FormatterContext.RadioFillColor = e.Color;
				}
		}

		private void popup_GradientSelected(object sender, GradientEventArgs e)
		{
			using (CommandBase.UndoManager.BeginUndoGrouping(Properties.Resources.FillEffects))
			{
				// A gradient whose first two colors match is applied as a plain fill of Color1,
				// returning before the gradient call; the undo group still closes when the using
				// block exits. Color3 is not compared.
				if (e.Color1 == e.Color2)
				{
					FormatterContext.RadioFillColor = e.Color1;
					return;
				}

				FormatterContext.SetRadioButtonGradientFill(e.Type, e.Angle, e.Color1, e.Color2, e.Color3);
			}
		}

		private void popup_TextureSelected(object sender, TextureEventArgs e)
		{
			using (CommandBase.UndoManager.BeginUndoGrouping(Properties.Resources.FillEffects))
			{
				FormatterContext.SetRadioPictureFill(e.Filename, true);
			}
		}

		public WidgetBase Widget => Button;
	
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			// Runs whatever the value of disposing, pairing with the subscription made in Button.
			FormatterContext.RadioButtonLastFillColorChanged -= FormatterContext_RadioButtonLastFillColorChanged;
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

		private void FormatterContext_RadioButtonLastFillColorChanged(object sender, EventArgs e)
		{
			// Nothing is repainted when the button was never built or has already been disposed.
			button?.InvalidateDrawing();
		}
	}
}
