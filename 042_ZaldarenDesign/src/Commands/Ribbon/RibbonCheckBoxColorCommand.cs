/*
 * Split-button ribbon command for a check box's check color. The button part reapplies the last
 * used color. The popup part lets the user pick a color, which becomes both the last used and the
 * current check color inside one undo group. The button draws a 4-pixel strip of the last color
 * along its bottom edge and repaints when that color changes. Button and popup are built lazily,
 * and the color subscription is removed on dispose.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Drawing;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using System;
using System.ComponentModel.Design;
using System.Drawing;
using Zaldaren.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public sealed class RibbonCheckBoxColorCommand : BaseCommand, IRibbonPopupCommand, IRibbonWidgetCommand
    {
        private RibbonCheckBoxColorCommand()
        {
            this.Image = StockResources.GetSharedImage(StockImages.Star_20_48639);
            this.QuickAccessKey = "CC";
            this.Events = ProjectEvent.CurrentProjectChanged |
                ProjectEvent.ShapeSelectionChanged;
        }

        public override string Text
        {
            get { return Resources.CheckColor; }
        }

        public override string ToolTipTitle
        {
            get { return Resources.CheckColorToolTip; }
        }

        protected override void OnExecute(params object[] values)
        {
            // Clicking the main part reapplies the remembered color without opening the picker.
            FormatterContext.CheckBoxColor = FormatterContext.LastCheckBoxColor;
        }

        protected override void OnUpdate()
        {
            Visible = true;
            // Enabled only when there is a current slide.
            Enabled = ProjectProvider.CurrentSlide != null;
        }

        private void popup_ColorPicked(object sender, ThemeColorContextEventArgs e)
        {
            // Only picks made for the check-box color context are applied.
            if (e.ColorContext == FormatterContext.ColorContextCheckBoxColor)
            {
                // Both assignments share one undo group, so a single undo restores the previous
                // values.
                using (UndoManager.BeginUndoGrouping(Resources.CheckColor))
                {
                    FormatterContext.LastCheckBoxColor = e.Color;
                    FormatterContext.CheckBoxColor = e.Color;
                }
            }
        }

        private RibbonCustomButton button;
        public RibbonButton Button
        {
            get
            {
                if (button == null)
                {
                    // The popup is read through its property, so building the button also builds
                    // and wires the popup.
                    button = new RibbonCustomButton
                    {
                        Command = this,
                        DropDownStyle = Zaldaren.Ribbon.DropDownStyle.SplitButton,
                        Popup = Popup
                    };
                    button.Draw += new DrawEventHandler(button_Draw);
                    // Subscribed once, together with button creation, so the strip repaints when
                    // the last color changes; Dispose removes the handler.
                    FormatterContext.LastCheckBoxColorChanged += new EventHandler(FormatterContext_LastCheckBoxColorChanged);
                }
                return button;
            }
        }

        private void button_Draw(object sender, DrawEventArgs e)
        {
            // Draw the color on the button 
            if (e.State != Zaldaren.Ribbon.Rendering.DrawState.Disabled)
            {
                // Nothing is drawn in the disabled state. Otherwise the color is resolved against
                // the current theme colors and scheme, or is white when there is no current slide.
                Color color;
                if (ProjectProvider.CurrentSlide != null)
                {
                    color = FormatterContext.LastCheckBoxColor.ToColor(ProjectProvider.CurrentThemeColors, FormatterContext.ColorScheme);
                }
                else
                {
                    color = Color.White;
                }
                // The brush is disposed right after the fill.
                using (Brush brush = new SolidBrush(color.ToOpaqueColor()))
                {
                    // The strip covers the bottom 4 pixels of the bounds. Example: bounds at y 10
                    // with height 30 move to y 36 with height 4, covering rows 36 to 39.
                    var rect = e.Bounds;
                    rect.Offset(0, rect.Height - 4);
                    rect.Height = 4;
                    e.Context.Graphics.FillRectangle(brush, rect);
                }
            }
        }

        private CheckBoxColorRibbonPopup popup;
        public IRibbonPopup Popup
        {
            get
            {
                if (popup == null)
                {
                    // Built with the check-box color context, and its ColorPicked handler is
                    // attached once at creation.
                    popup = new CheckBoxColorRibbonPopup(FormatterContext.ColorContextCheckBoxColor, false, false);
                    popup.ColorPicked += new ThemeColorContextEventHandler(popup_ColorPicked);
                }
                return popup;
            }
        }

        /// <summary>
        /// The widget handed to the ribbon is the lazily built button.
        /// </summary>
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
            FormatterContext.LastCheckBoxColorChanged -= new EventHandler(FormatterContext_LastCheckBoxColorChanged);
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

        private void FormatterContext_LastCheckBoxColorChanged(object sender, EventArgs e)
        {
            button?.InvalidateDrawing();
        }
    }
}
