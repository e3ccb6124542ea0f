/*
 * Split-button command for a check box's check fill. The button part reapplies the last fill
 * color. The popup offers colors, gradients and textures, and each choice is applied under one
 * fill-effects undo group. The button shows the last fill color as a 4-pixel strip at its bottom
 * edge, repaints when that color changes, and uses blue when there is no current slide. Button and
 * popup are built on first access and released on dispose.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Drawing;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Serilog;
using System;
using System.ComponentModel.Design;
using System.Drawing;
using Zaldaren.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public sealed class RibbonCheckBoxFillCommand : RibbonShapeBaseCommand, IRibbonPopupCommand, IRibbonWidgetCommand
    {
        #region Constructor

        private RibbonCheckBoxFillCommand()
        {
            this.Image = StockResources.GetSharedImage(StockImages.Checkmark_20_21856);
            this.QuickAccessKey = "CF";
        }

        #endregion

        #region Properties

        public override string Text
        {
            get { return Resources.CheckFill; }
        }

        public override string ToolTipTitle
        {
            get { return Resources.CheckFillToolTip; }
        }

        #endregion

        protected override void OnExecute(params object[] values)
        {
            // Clicking the main part reapplies the remembered fill color.
            FormatterContext.CheckFillColor = FormatterContext.CheckBoxLastFillColor;
        }

        protected override void OnUpdate()
        {
            // Always visible and enabled, unlike the check color command, which needs a current
            // slide.
            this.Visible = this.Enabled = true;
        }

        private RibbonCustomButton button;
        public RibbonButton Button
        {
            get
            {
                if (button == null)
                {
                    // Reading Popup here means building the button also builds the popup and
                    // attaches its three handlers.
                    button = new RibbonCustomButton
                    {
                        Command = this,
                        DropDownStyle = Zaldaren.Ribbon.DropDownStyle.SplitButton,
                        Popup = Popup
                    };
                    button.Draw += new DrawEventHandler(button_Draw);
                    // Attached once with the button, so the strip repaints when the last fill
                    // color changes; Dispose removes it.
                    FormatterContext.CheckBoxLastFillColorChanged += new EventHandler(FormatterContext_CheckBoxLastFillColorChanged);
                }
                return button;
            }
        }

        private void button_Draw(object sender, DrawEventArgs e)
        {
            // Draw the color on the button 
            if (e.State != Zaldaren.Ribbon.Rendering.DrawState.Disabled)
            {
                Color color;
                // With no current slide the strip is blue. Otherwise the last fill color is
                // resolved against the current theme colors and scheme.
                if (ProjectProvider.CurrentSlide != null)
                {
                    color = FormatterContext.CheckBoxLastFillColor.ToColor(ProjectProvider.CurrentThemeColors, FormatterContext.ColorScheme);
                }
                else
                {
                    color = Color.Blue;
                }
                using (Brush brush = new SolidBrush(color.ToOpaqueColor()))
                {
                    // The strip covers the bottom 4 pixels. Example: bounds at y 0 with height 20
                    // move to y 16 with height 4.
                    var rect = e.Bounds;
                    rect.Offset(0, rect.Height - 4);
                    rect.Height = 4;
                    e.Context.Graphics.FillRectangle(brush, rect);
                }
            }
        }

        /// <summary>
        /// Typed as ShapeFillRibbonPopup but holds a CheckBoxFillRibbonPopup, whose color, gradient
        /// and texture events are wired once at creation.
        /// </summary>
        private ShapeFillRibbonPopup popup;
        public IRibbonPopup Popup
        {
            get
            {
                if (popup == null)
                {
                    popup = new CheckBoxFillRibbonPopup(FormatterContext.ColorContextCheckFillColor);
                    popup.ColorPicked += new ThemeColorContextEventHandler(popup_ColorPicked);
                    popup.GradientSelected += new GradientEventHandler(popup_GradientSelected);
                    popup.TextureSelected += new TextureEventHandler(popup_TextureSelected);
                }
                return popup;
            }
        }

        private void popup_ColorPicked(object sender, ThemeColorContextEventArgs e)
        {
            // Only picks for the check fill color context are applied. The last and current fill
            // colors change inside one undo group.
            if (e.ColorContext == FormatterContext.ColorContextCheckFillColor)
            {
                using (UndoManager.BeginUndoGrouping(Resources.FillEffects))
                {
                    FormatterContext.CheckBoxLastFillColor = e.Color;
                    FormatterContext.CheckFillColor = e.Color;
                }
            }
        }

        private void popup_GradientSelected(object sender, GradientEventArgs e)
        {
            using (UndoManager.BeginUndoGrouping(Resources.FillEffects))
            {
                // If the first two colors are equal, the gradient becomes a solid fill of Color1
                // and the method returns early; Color3 is not compared. Example: Color1 and Color2
                // both red give a plain red fill even if Color3 differs. The using still closes
                // the undo group on return.
                if (e.Color1 == e.Color2)
                {
                    FormatterContext.CheckFillColor = e.Color1;
                    return;
                }
                // A real gradient passes type, angle and all three colors on as they are.
                FormatterContext.SetCheckBoxGradientFill(e.Type, e.Angle, e.Color1, e.Color2, e.Color3);
            }
        }

        private void popup_TextureSelected(object sender, TextureEventArgs e)
        {
            using (UndoManager.BeginUndoGrouping(Resources.FillEffects))
            {
                // The chosen texture file becomes the check picture fill, with the flag passed as
                // true.
                FormatterContext.SetCheckPictureFill(e.Filename, true);
            }
        }

        public Zaldaren.Ribbon.Items.WidgetBase Widget
        {
            get
            {
                return Button;
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Runs even when disposing is false. Removing a handler that was never added does
            // nothing.
            FormatterContext.CheckBoxLastFillColorChanged -= new EventHandler(FormatterContext_CheckBoxLastFillColorChanged);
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

        private void FormatterContext_CheckBoxLastFillColorChanged(object sender, EventArgs e)
        {
            button?.InvalidateDrawing();
        }
    }
}
