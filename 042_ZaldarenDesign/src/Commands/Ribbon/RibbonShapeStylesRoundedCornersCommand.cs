/*
 * Ribbon command whose widget is a custom button showing the current rounded-corner radius as text
 * inside a drawn text-box frame, with a separate drop-down part that opens an options popup.
 * OnUpdate reads the radius from FormatterContext and caches it in text, either as a percentage,
 * as a rounded number, or as indeterminate text; the Text property returns that cached string. The
 * command's own Popup and the popup each RoundedCornersButton builds are separate instances.
 * Dispose releases the button and the command's popup, and Execute does nothing.
 */
using System;
using System.Drawing;
using System.Globalization;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon
{
    public class RibbonShapeStylesRoundedCornersCommand : BaseCommand, IRibbonWidgetCommand
    {
        private RibbonRoundedCornersOptionsPopup popup;

        protected string IndeterminateText
        {
            get { return Zaldaren.Design.Properties.Resources.RoundedCornersIndeterminateText; }
        }

        /// <summary>
        /// The popup is created on the first read and reused afterwards.
        /// </summary>
        public IRibbonPopup Popup
        {
            get { return this.popup ?? (popup = new RibbonRoundedCornersOptionsPopup()); }
        }

        /// <summary>
        /// Returns the string cached by OnUpdate, which is null before the first update.
        /// </summary>
        public override string Text { get { return text; } }

        public override string ToolTipTitle
        {
            get
            {
                return Zaldaren.Design.Properties.Resources.RoundedCornersCommandToolTip;
            }
        }

        public RibbonShapeStylesRoundedCornersCommand():base()
        {
            this.Image = StockResources.GetSharedImage(StockImages.RoundedCorners);
            this.Events = ProjectEvent.HistoryChanged | ProjectEvent.ShapeSelectionChanged;
        }

        protected override void OnUpdate()
        {
            this.Enabled = UI.Ribbon.FormatterContext.SupportsRoundedCorners;
            var value = (float)UI.Ribbon.FormatterContext.ShapeRoundedCornerRadiusAll;
            // A negative radius, or one equal to float.MaxValue as judged by
            // FloatingPointHelper.Equal, is shown as indeterminate.
            bool indeterminate = value < 0 || FloatingPointHelper.Equal(value, float.MaxValue);
            // In percentage mode, a radius of 0.25 gives "25 %". Otherwise the radius is rounded
            // to a whole number, with midpoints going to the even neighbour, so 12.6 gives "13"
            // and 12.5 gives "12". A null ShapeRoundedCornersUsePercentages counts as false.
            // Invariant culture keeps the digits free of locale formatting.
            this.text = indeterminate ? IndeterminateText :  UI.Ribbon.FormatterContext.ShapeRoundedCornersUsePercentages.GetValueOrDefault()? Math.Round(UI.Ribbon.FormatterContext.ShapeRoundedCornerRadiusAll * 100).ToString(CultureInfo.InvariantCulture) + " %" : ((Math.Round(UI.Ribbon.FormatterContext.ShapeRoundedCornerRadiusAll))).ToString(CultureInfo.InvariantCulture);
        }

        protected override void OnExecute(params object[] values)
        {
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // On the finalizer path only the base cleanup runs, and the managed widgets are left
            // alone.
            if (!disposing)
            {
                return;
            }
            if (button != null)
            {
                button.Dispose();
                button = null;
            }
            if (popup != null)
            {
                popup.Dispose();
                popup = null;
            }
        }

        /// <summary>
        /// Button with a fixed measured size, stretched layout and a 2-pixel left padding, whose
        /// text is drawn over a text-box-like background.
        /// </summary>
        private sealed class RoundedCornersButton : RibbonButton
        {
            protected override System.Drawing.Size MeasureCore(RenderingContext context)
            {
                // The measured size is always 90 by 24, whatever the rendering context.
                return new System.Drawing.Size(90, 24);
            }

            public RoundedCornersButton():base()
            {
                this.Stretch = true;
                this.Padding = new WidgetEdges(2, 0, 0, 0);
                // Each button builds its own options popup rather than reusing the command's
                // Popup.
                this.Popup = new RibbonRoundedCornersOptionsPopup();
                this.DropDownStyle = DropDownStyle.Separate;
            }

            protected override void DrawText(RenderingContext context, Rectangle bounds, string text, Font font,
                TextFormattingInformation textFormat, DrawState state, Color color)
            {
                // The background is painted before the text so the text lands on top of it. The
                // text rectangle is then inset by 4 on the left and narrowed by 8; for example,
                // bounds at x 0 and 90 wide give text at x 4 and 82 wide.
                this.DrawTextboxBackground(context.Graphics,bounds);
                Rectangle rectangle;
                Point location = bounds.Location;
                location.X = bounds.Location.X+4;
                rectangle = new Rectangle(location, new Size(bounds.Width-8, bounds.Height));
                base.DrawText(context, rectangle, text, font, textFormat, state, color);
            }

            private void DrawTextboxBackground(System.Drawing.Graphics graphics,Rectangle bounds)
            {
                Rectangle box;
                Point location = bounds.Location;
                // The box is moved down 2 and shrunk by 2 in width and 5 in height, so bounds of
                // 90 by 24 at the origin give a box at (0, 2) sized 88 by 19.
                location.Y = bounds.Location.Y + 2;
                box = new Rectangle(location, new Size(bounds.Width-2, bounds.Height-5));
                // The brush and pen are disposed by their using blocks once the fill and border
                // are drawn.
                using (var brush = new SolidBrush(MetroTheme.ColorTable.TextBoxBackgroundColor))
                {
                    graphics.FillRectangle(brush, box);
                    using (var pen = new Pen(MetroTheme.ColorTable.TextBoxBorderColor))
                    {
                        graphics.DrawRectangle(pen, box);
                    }
                }
            }
        }

        private string text;

        private RoundedCornersButton button;

        public WidgetBase Widget
        {
            get
            {
                // Reading Widget goes through Button, so it creates the button on first access.
                return this.Button;
            }
        }

        public RibbonButton Button
        {
            get
            {
                // Both locals below refer to the same new RoundedCornersButton. The field caches
                // it, and later reads return the cached instance.
                RibbonButton button = this.button;
                if (button == null)
                {
                    RibbonButton ribbonButton = new RibbonShapeStylesRoundedCornersCommand.RoundedCornersButton();
                    ribbonButton.Command = this;
                    RibbonShapeStylesRoundedCornersCommand.RoundedCornersButton button1 = (RibbonShapeStylesRoundedCornersCommand.RoundedCornersButton)ribbonButton;
                    button = ribbonButton;
                    this.button = button1;
                }
                return button;
            }
        }

    }
}
