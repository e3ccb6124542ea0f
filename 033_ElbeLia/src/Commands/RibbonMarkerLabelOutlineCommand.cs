/*
 * Ribbon command for the border of marker labels. It is a drop-down button whose popup is built on
 * first use and lets the user pick a line color or a line weight; both choices are written to
 * exFormatterContext. Clicking the button itself applies the last picked color to the label again.
 * The button paints a 4-pixel strip of that last color along its bottom edge. It repaints whenever
 * exFormatterContext raises MarkerLabelLastLineColorChanged. Reading Button also creates the popup
 * through Popup and subscribes to that context event; Dispose unsubscribes and releases both
 * objects.
 */
using Zaldaren.Drawing;
using Zaldaren.Design;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Resources;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using ElbeLia.Properties;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using System;
using System.Drawing;

namespace ElbeLia.Commands
{
    public sealed class RibbonMarkerLabelOutlineCommand : RibbonShapeBaseCommand, IRibbonPopupCommand
    {
        /// <summary>
        /// Built on the first read of Button and released in Dispose.
        /// </summary>
        private RibbonCustomButton button;
        /// <summary>
        /// Built on the first read of Popup with its color and weight handlers attached; released
        /// in Dispose.
        /// </summary>
        private ShapeOutlineRibbonPopup popup;

        private RibbonMarkerLabelOutlineCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.SolidLine);
            QuickAccessKey = "LO";
        }

        public override string Text
        {
            get { return Properties.Resources.LabelBorder; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.LabelBorderToolTip; }
        }

        /// <summary>
        /// Copies the remembered last color into LabelLineColor, so one click repeats the previous
        /// choice without opening the popup.
        /// </summary>
        protected override void OnExecute(params object[] values)
        {
            Design.UI.Ribbon.exFormatterContext.LabelLineColor = Design.UI.Ribbon.exFormatterContext.MarkerLabelLastLineColor;
        }

        private void popup_ColorPicked(object sender, ThemeColorContextEventArgs e)
        {
            // The popup is created with this same context string, so only its own color picks are
            // applied and picks from any other context are ignored.
            if (e.ColorContext == "MarkerOutlineColor")
            {
                // Both assignments share one undo group, so a single undo reverts the remembered
                // color and the applied label color together.
                using (UndoManager.BeginUndoGrouping(Properties.Resources.LineColor))
                {
                    Design.UI.Ribbon.exFormatterContext.MarkerLabelLastLineColor = e.Color;
                    Design.UI.Ribbon.exFormatterContext.LabelLineColor = e.Color;
                }
            }
        }

        /// <summary>
        /// The weight goes straight to the context and plays no part in the painted strip on the
        /// button.
        /// </summary>
        private void popup_WeightSelected(object sender, WeightEventArgs e)
        {
            Design.UI.Ribbon.exFormatterContext.MarkerLabelLineWeight = e.Weight;
        }

        public RibbonButton Button
        {
            get
            {
                // Created once. Because it assigns Popup, the first read of Button also builds the
                // popup and wires its handlers.
                if (button == null)
                {
                    button = new RibbonCustomButton
                    {
                        Command = this,
                        DropDownStyle = DropDownStyle.Action,
                        Popup = Popup
                    };

                    button.Draw += button_Draw;
                    // Subscribed only after the button exists, since the handler's only job is to
                    // repaint this button.
                    Design.UI.Ribbon.exFormatterContext.MarkerLabelLastLineColorChanged += exFormatterContext_MarkerLabelLastLineColorChanged;
                }
                return button;
            }
        }

        private void button_Draw(object sender, DrawEventArgs e)
        {
            if (e.State != DrawState.Disabled)
            {
                // With no current slide the strip is drawn in Color.Blue. Otherwise the stored
                // color is resolved against the current theme colors and the formatter color
                // scheme.
                Color displayColor = (ProjectProvider.CurrentSlide != null)
                    ? Design.UI.Ribbon.exFormatterContext.MarkerLabelLastLineColor.ToColor(ProjectProvider.CurrentThemeColors, FormatterContext.ColorScheme)
                    : Color.Blue;

                using (Brush fill = new SolidBrush(displayColor.ToOpaqueColor()))
                {
                    var rect = e.Bounds;
                    // Example: bounds with Y=10 and Height=32 are moved to Y=38 and cut to
                    // Height=4, so the strip covers the bottom 4 pixels, rows 38 to 41.
                    rect.Offset(0, rect.Height - 4);
                    rect.Height = 4;
                    e.Context.Graphics.FillRectangle(fill, rect);
                }
            }
        }

        public IRibbonPopup Popup
        {
            get
            {
                if (popup == null)
                {
                    // The same string is compared in popup_ColorPicked. Changing one without the
                    // other would make every color pick be ignored.
                    popup = new ElbeLia.Ribbon.Popups.MarkerLabelOutlineRibbonPopup("MarkerOutlineColor");
                    popup.ColorPicked += popup_ColorPicked;
                    popup.WeightSelected += popup_WeightSelected;
                }
                return popup;
            }
        }

        /// <summary>
        /// Returns the same lazily created instance as Button.
        /// </summary>
        public WidgetBase Widget
        {
            get { return Button; }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Removed whether or not disposing is true, so the context's event no longer holds a
            // reference to this command after disposal.
            Design.UI.Ribbon.exFormatterContext.MarkerLabelLastLineColorChanged -= exFormatterContext_MarkerLabelLastLineColorChanged;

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

        /// <summary>
        /// Repaints so the bottom strip shows the new last line color; does nothing while no button
        /// exists.
        /// </summary>
        private void exFormatterContext_MarkerLabelLastLineColorChanged(object sender, EventArgs e)
        {
            button?.InvalidateDrawing();
        }
    }
}
