/*
 * Text highlight split button built like the font color command, but for the background color. The
 * main part reapplies the stored color; a pick from its FontHighlightRibbonPopup in the highlight
 * context stores the color and sets FormatterContext.BackColor inside an undo group. The button
 * draws the stored color as a strip under its icon, is checked while the current back color has
 * non-zero alpha, and is enabled only where the editor supports highlighting. The button and popup
 * are created lazily and disposed with the command.
 */
using System.Drawing;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public sealed class RibbonFontHighlightCommand : RibbonFontBaseCommand, IRibbonPopupCommand, IRibbonWidgetCommand
    {
        private RibbonCustomButton button;
        private FontColorRibbonPopup popup;
        /// <summary>
        /// Defaults to yellow until a highlight color is picked.
        /// </summary>
        private ThemeColor color = ThemeColor.FromColor(System.Drawing.Color.Yellow);

        public RibbonFontHighlightCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.FontHighLight);
            QuickAccessKey = "FH";
        }

        public override string Text
        {
            get { return string.Empty; }
        }

        public override string ToolTipTitle
        {
            get { return Resources.RibbonFontHighlightCommandToolTipTitle; }
        }

        protected override void OnExecute(params object[] values)
        {
            // Reapplies the stored color directly, with no undo group opened here.
            SetSelectedColor();
        }

        private void popup_ColorPicked(object sender, ThemeColorContextEventArgs e)
        {
            OnColorPicked(e);
        }

        private void OnColorPicked(ThemeColorContextEventArgs e)
        {
            // Picks from any other context are ignored; unlike the font color command, this one
            // does not record the pick's context.
            if (e.ColorContext == FormatterContext.ColorContextFontHighlight)
            {
                color = e.Color;
                using (UndoManager.BeginUndoGrouping(Resources.RibbonFontHighlightCommandTransactionName))
                {
                    SetSelectedColor();
                }
            }
        }

        private void SetSelectedColor()
        {
            Stage.ReFocusNotesPaneIfNeeded();

            FormatterContext.BackColor = color;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // A missing back color becomes Color.Empty with alpha 0, leaving the button unchecked;
            // an opaque yellow with alpha 255 checks it.
            Checked = (FormatterContext.BackColor?.Color ?? System.Drawing.Color.Empty).A != 0;
            Enabled = Enabled && FormatterContext.SupportsFontStyle(Windows.Forms.Spelling.EditorFontStyle.Highlight);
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
                    // Invalidates only an existing button, so setting the color never creates one.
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
                    // Reading Popup here also creates the popup and subscribes to its picks.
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
                    // Keeps only the bottom 4 pixels of the bounds: a 32-pixel-high button at y 0
                    // gets a strip from y 28, 4 high.
                    rectangle.Offset(0, rectangle.Height - 4);
                    rectangle.Height = 4;

                    e.Context.Graphics.FillRectangle(brush, rectangle);
                }
            }
        }

        private System.Drawing.Color GetDrawColor()
        {
            if (ProjectProvider.CurrentThemeColors != null)
            {
                // Resolved with the general color scheme rather than the text color scheme the
                // font color command uses.
                return Color.ToColor(ProjectProvider.CurrentThemeColors, FormatterContext.ColorScheme);
            }
            return System.Drawing.Color.Yellow;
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

        private FontColorRibbonPopup CreateFontColorRibbonPopup()
        {
            // Returns the highlight popup through the FontColorRibbonPopup type, with the
            // highlight context that OnColorPicked checks.
            return new FontHighlightRibbonPopup(FormatterContext.ColorContextFontHighlight);
        }

        public Zaldaren.Ribbon.Items.WidgetBase Widget
        {
            get { return Button;}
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
