/*
 * Ribbon split button for the dial face fill. Clicking the button body reapplies the last picked
 * fill color. The drop-down popup offers colors, gradients and textures, and each choice is
 * written to the dial-face fill properties of exFormatterContext. The button and popup are created
 * lazily by their getters; the Button getter also subscribes to the last-fill-color change, so the
 * color strip under the icon is redrawn. Dispose releases both widgets and that subscription.
 */
using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Drawing;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Resources;
using Zaldaren.Ribbon.Rendering;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Properties;
using ElbeLia.Ribbon.Popups;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Commands
{
    public class RibbonDialFaceFillCommand : RibbonShapeBaseCommand, IRibbonPopupCommand
    {
        /// <summary>
        /// Null until Button is first read, and again after disposal.
        /// </summary>
        private RibbonCustomButton button;
        /// <summary>
        /// Declared as ShapeFillRibbonPopup but holds the DialFaceFillRibbonPopup created by the
        /// Popup getter.
        /// </summary>
        private ShapeFillRibbonPopup popup;

        public override string Text
        {
            get { return Properties.Resources.FaceFill; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.FaceFillToolTip; }
        }

        public RibbonButton Button
        {
            get
            {
                // Building the button also reads Popup, so the popup exists whenever the button
                // does. The context subscription happens once, because button stays non-null
                // afterwards.
                if (null == button)
                {
                    button = new RibbonCustomButton
                    {
                        Command = this,
                        DropDownStyle = DropDownStyle.Action,
                        Popup = Popup
                    };
                    button.Draw += new DrawEventHandler(button_Draw);
                    exFormatterContext.DialFaceLastFillColorChanged += FormatterContext_DialFaceLastFillColorChanged;
                }

                return button;
            }
        }

        public Zaldaren.Windows.Forms.Ribbon.IRibbonPopup Popup
        {
            get
            {
                if (null == popup)
                {
                    // This context string is the one popup_ColorPicked compares against, so the
                    // two must match.
                    popup = new DialFaceFillRibbonPopup("DialFaceFillColor");
                    popup.ColorPicked += popup_ColorPicked;
                    popup.GradientSelected += popup_GradientSelected;
                    popup.TextureSelected += popup_TextureSelected;
                }

                return popup;
            }
        }

        public WidgetBase Widget
        {
            get { return Button; }
        }

        protected RibbonDialFaceFillCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.Fill16);
            QuickAccessKey = "LF";
        }

        protected override void OnExecute(params object[] values)
        {
            // A plain click reapplies the remembered color without opening the popup.
            exFormatterContext.DialFaceFillColor = exFormatterContext.DialFaceLastFillColor;
        }

        protected override void OnUpdate()
        {
            // The command stays visible and enabled whatever the selection.
            Visible = true;
            Enabled = true;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Unsubscribing sits outside the disposing check, so it runs on both dispose paths.
            exFormatterContext.DialFaceLastFillColorChanged -= FormatterContext_DialFaceLastFillColorChanged;
            if (disposing)
            {
                if (null != popup)
                {
                    popup.Dispose();
                    popup = null;
                }

                if (null != button)
                {
                    button.Dispose();
                    button = null;
                }
            }

        }

        private void popup_ColorPicked(object sender, ThemeColorContextEventArgs e)
        {
            // Color picks tagged with any other context are ignored.
            if (e.ColorContext == "DialFaceFillColor")
            {
                // Both the remembered color and the face fill change inside one undo group, so one
                // undo reverts both.
                using (UndoManager.BeginUndoGrouping(Properties.Resources.FillEffects))
                {
                    exFormatterContext.DialFaceLastFillColor = e.Color;
                    exFormatterContext.DialFaceFillColor = e.Color;
                }
            }
        }

        private void popup_GradientSelected(object sender, GradientEventArgs e)
        {
            using (UndoManager.BeginUndoGrouping(Properties.Resources.FillEffects))
            {
                // Equal first and second colors produce a plain solid fill instead of a gradient.
                // Returning inside the using still closes the undo group.
                if (e.Color1 == e.Color2)
                {
                    exFormatterContext.DialFaceFillColor = e.Color1;
                    return;
                }

                exFormatterContext.SetDialFaceGradientFill(e.Type, e.Angle, e.Color1, e.Color2, e.Color3);
            }

        }

        private void popup_TextureSelected(object sender, TextureEventArgs e)
        {
            using (UndoManager.BeginUndoGrouping(Properties.Resources.FillEffects))
            {
                exFormatterContext.SetDialFacePictureFill(e.Filename, true);
            }

        }

        private void button_Draw(object sender, DrawEventArgs e)
        {
            if (e.State != DrawState.Disabled)
            {
                Color color;
                // The strip shows the last picked color resolved against the current theme colors;
                // with no current slide it falls back to blue.
                if (ProjectProvider.CurrentSlide != null)
                {
                    var themeColor = exFormatterContext.DialFaceLastFillColor;
                    color = themeColor.ToColor(ProjectProvider.CurrentThemeColors, FormatterContext.ColorScheme);
                }
                else
                {
                    color = Color.Blue;
                }

                // Example: bounds at Y=10 with height 32 are offset by 28 to Y=38 and cut to
                // height 4, so the strip covers the bottom four pixel rows of the button.
                using (var brush = new SolidBrush(color.ToOpaqueColor()))
                {
                    var rc = e.Bounds;
                    rc.Offset(0, rc.Height - 4);
                    rc.Height = 4;
                    e.Context.Graphics.FillRectangle(brush, rc);
                }
            }
        }

        private void FormatterContext_DialFaceLastFillColorChanged(object sender, System.EventArgs e)
        {
            // Redraws only once the button has been created.
            button?.InvalidateDrawing();
        }
    }
}
