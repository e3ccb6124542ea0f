/*
 * Font color split button: the main part reapplies the last chosen color, and the drop-down popup
 * picks a new one. Picks arrive through popup_ColorPicked and OnColorPicked, which store the color
 * and set FormatterContext.ForeColor inside an undo group. The button draws that color as a strip
 * under its icon. The button and popup are created lazily, with the button pulling in the popup,
 * and both are disposed with the command. The color context of the last pick decides which scheme
 * GetDrawColor uses to resolve the theme color.
 */
using System.Drawing;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public class RibbonFontColorCommand : RibbonFontBaseCommand, IRibbonPopupCommand, IRibbonWidgetCommand
    {
        private RibbonCustomButton button;
        private FontColorRibbonPopup popup;
        /// <summary>
        /// Defaults to red until a color is picked.
        /// </summary>
        private ThemeColor color = ThemeColor.FromColor(System.Drawing.Color.Red);

        protected RibbonFontColorCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.FontColor);
            QuickAccessKey = "FC";
        }

        public override string Text
        {
            get { return string.Empty; }
        }

        public override string ToolTipTitle
        {
            get { return Resources.RibbonFontColorCommandToolTipTitle; }
        }

        protected override void OnExecute(params object[] values)
        {
            // Reapplies the stored color without opening an undo group of its own.
            SetSelectedColor();
        }

        private void popup_ColorPicked(object sender, ThemeColorContextEventArgs e)
        {
            OnColorPicked(e);
        }

        protected virtual void OnColorPicked(ThemeColorContextEventArgs e)
        {
            // Recorded for every pick, even one from another context; GetDrawColor reads it to
            // choose a color scheme.
            Context = e.ColorContext;
            if (e.ColorContext == FormatterContext.ColorContextFontColor)
            {
                color = e.Color;
                using (UndoManager.BeginUndoGrouping(Resources.RibbonFontColorCommandTransactionName))
                {
                    SetSelectedColor();
                }
            }
        }

        private void SetSelectedColor()
        {
            Stage.ReFocusNotesPaneIfNeeded();

            FormatterContext.ForeColor = color;
        }

        internal ThemeColor Color
        {
            get
            {
                return color;
            }
            set
            {
                if (color != value)
                {
                    color = value;
                    // Redraws only when the button already exists; the check keeps the getter from
                    // creating the button just to invalidate it.
                    if (button != null)
                        Button.InvalidateDrawing();
                }
            }
        }

        public RibbonButton Button
        {
            get
            {
                if (button == null)
                {
                    // Reading Popup here also creates the popup and hooks its ColorPicked event.
                    button = new RibbonCustomButton { Command = this, DropDownStyle = Zaldaren.Ribbon.DropDownStyle.Separate, Popup = Popup };
                    button.Draw += button_Draw;
                }
                return button;
            }
        }

        private void button_Draw(object sender, DrawEventArgs e)
        {
            if (e.State != Zaldaren.Ribbon.Rendering.DrawState.Disabled)
            {
                using (Brush brush = new SolidBrush(GetDrawColor()))
                {
                    var rectangle = e.Bounds;
                    // Moves the rectangle down to its last 4 pixels: bounds 32 high at y 0 become
                    // y 28 with height 4.
                    rectangle.Offset(0, rectangle.Height - 4);
                    rectangle.Height = 4;

                    e.Context.Graphics.FillRectangle(brush, rectangle);
                }
            }
        }

        protected virtual System.Drawing.Color GetDrawColor()
        {
            // Without theme colors the strip falls back to red.
            if (ProjectProvider.CurrentThemeColors == null)
            {
                return System.Drawing.Color.Red;
            }

            // The font color context uses the text color scheme; any other context resolves
            // against the drawing theme.
            if (Context is string && (Context as string) == FormatterContext.ColorContextFontColor)
            {
                return Color.ToColor(ProjectProvider.CurrentThemeColors, FormatterContext.TextColorScheme);
            }
            return Color.ToColor(ProjectProvider.DrawingTheme);
        }

        public IRibbonPopup Popup
        {
            get
            {
                if (popup == null)
                {
                    popup = CreateFontColorRibbonPopup();
                    popup.ColorPicked += popup_ColorPicked;
                }
                return popup;
            }
        }

        protected virtual FontColorRibbonPopup CreateFontColorRibbonPopup()
        {
            // Passes the font color context, which OnColorPicked compares each pick against.
            return new FontColorRibbonPopup(FormatterContext.ColorContextFontColor);
        }

        public Zaldaren.Ribbon.Items.WidgetBase Widget
        {
            get { return Button; }
        }


        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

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
    }
}
