/*
 * Ribbon split button for the dial face border. Clicking the button body reapplies the last picked
 * line color. The drop-down popup sets the line color, weight and dash style through the dial-face
 * line properties of exFormatterContext. The button and popup are built lazily; the Button getter
 * also subscribes to the last-line-color change so the strip under the icon repaints. Dispose
 * releases the widgets and the subscription.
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
    public class RibbonDialFaceOutlineCommand : RibbonShapeBaseCommand, IRibbonPopupCommand
    {
        /// <summary>
        /// Null until Button is first read, and again after disposal.
        /// </summary>
        private RibbonCustomButton button;
        /// <summary>
        /// Declared as ShapeOutlineRibbonPopup but holds the DialFaceOutlineRibbonPopup created by
        /// the Popup getter.
        /// </summary>
        private ShapeOutlineRibbonPopup popup;

        public override string Text
        {
            get { return Properties.Resources.FaceBorder; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.FaceBorderToolTip; }
        }

        public RibbonButton Button
        {
            get
            {
                // Creating the button pulls in Popup as well, and the context subscription is
                // added only on this first creation.
                if (null == button)
                {
                    button = new RibbonCustomButton
                    {
                        Command = this,
                        DropDownStyle = DropDownStyle.Action,
                        Popup = Popup
                    };

                    button.Draw += new DrawEventHandler(button_Draw);
                    exFormatterContext.DialFaceLastLineColorChanged += exFormatterContext_DialFaceLastLineColorChanged;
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
                    // popup_ColorPicked compares against this context string, so the two must
                    // match.
                    popup = new DialFaceOutlineRibbonPopup("DialFaceOutlineColor");
                    popup.ColorPicked += new ThemeColorContextEventHandler(popup_ColorPicked);
                    popup.WeightSelected += new WeightEventHandler(popup_WeightSelected);
                    popup.DashSelected += new DashEventHandler(popup_DashSelected);
                }

                return popup;
            }
        }

        public WidgetBase Widget
        {
            get { return Button; }
        }

        protected RibbonDialFaceOutlineCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.DrawBorder16);
            QuickAccessKey = "LO";
        }

        protected override void OnExecute(params object[] values)
        {
            // A plain click reapplies the remembered line color.
            exFormatterContext.DialFaceLineColor = exFormatterContext.DialFaceLastLineColor;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Unsubscribing sits outside the disposing check, so it runs on both dispose paths.
            exFormatterContext.DialFaceLastLineColorChanged -= exFormatterContext_DialFaceLastLineColorChanged;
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
            if (e.ColorContext == "DialFaceOutlineColor")
            {
                // The remembered color and the face line color change in one undo group, reverted
                // by one undo.
                using (UndoManager.BeginUndoGrouping(Properties.Resources.LineColor))
                {
                    exFormatterContext.DialFaceLastLineColor = e.Color;
                    exFormatterContext.DialFaceLineColor = e.Color;
                }
            }
        }

        private void popup_WeightSelected(object sender, WeightEventArgs e)
        {
            // Weight and dash changes are assigned directly, without an undo group of their own
            // here.
            exFormatterContext.DialFaceLineWeight = e.Weight;
        }

        private void button_Draw(object sender, DrawEventArgs e)
        {
            if (e.State != DrawState.Disabled)
            {
                Color color;
                // Uses the last line color resolved against the current theme; with no current
                // slide it draws blue instead.
                if (ProjectProvider.CurrentSlide is object)
                {
                    var themeColor = exFormatterContext.DialFaceLastLineColor;
                    color = themeColor.ToColor(ProjectProvider.CurrentThemeColors, FormatterContext.ColorScheme);
                }
                else
                {
                    color = Color.Blue;
                }

                using SolidBrush brush = new SolidBrush(color.ToOpaqueColor());
                // Example: bounds at Y=10 with height 32 move to Y=38 with height 4, filling the
                // button's bottom four pixel rows.
                var rc = e.Bounds;
                rc.Offset(0, rc.Height - 4);
                rc.Height = 4;
                e.Context.Graphics.FillRectangle(brush, rc);
            }
        }

        private void popup_DashSelected(object sender, DashEventArgs e)
        {
            exFormatterContext.DialFaceDashType = e.DashType;
        }

        private void exFormatterContext_DialFaceLastLineColorChanged(object sender, System.EventArgs e)
        {
            // Redraws only once the button has been created.
            button?.InvalidateDrawing();
        }
    }
}
