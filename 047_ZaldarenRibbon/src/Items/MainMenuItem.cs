using System;
using System.Drawing;
using System.ComponentModel;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Ribbon.Items
{
    /// <summary>
    /// Represents a <see cref="Zaldaren.Ribbon.Items.Menuing.MenuItem"/> contained in a
    /// <see cref="Zaldaren.Ribbon.Items.Menuing.ApplicationMenu"/>.
    /// </summary>
    [Description("Main Menu Item")]
    public class MainMenuItem : Zaldaren.Ribbon.Items.Menuing.MenuItem
    {
        private string description = string.Empty;

        /// <summary>
        /// Creates a new <see cref="Zaldaren.Ribbon.Items.MainMenuItem"/> object.
        /// </summary>
        public MainMenuItem()
            : base()
        {
            // The shortcut is never shown, because the sealed ShowShortcut setter always stores
            // false.
            this.ShowShortcut = false;
        }

        protected internal override bool CanBeParentedTo(ParentWidgetBase parent)
        {
            // Also accepted under an ApplicationMenu, in addition to the parents the base allows.
            return base.CanBeParentedTo(parent) || parent is ApplicationMenu;
        }

        protected override void DrawSeparator(RenderingContext context, Rectangle bounds)
        {
            // The line runs at the vertical centre. In left-to-right it starts 2 px left of the
            // content area, leaving the wide left padding blank. In right-to-left it ends just
            // past the content.
            int center = bounds.Y + (bounds.Height / 2);
            Point leftPoint = this.RightToLeft ? new Point(bounds.Left, center) : new Point(this.BoundsWithoutPadding.Left - 2, center);
            Point rightPoint = this.RightToLeft ? new Point(this.BoundsWithoutPadding.Right + 1, center) : new Point(bounds.Right - 1, center);

            context.Renderer.DrawMenuSeparator(context, leftPoint, rightPoint);
        }

        protected override void DrawText(RenderingContext context, Rectangle bounds, string text, Font font, TextFormattingInformation textFormat, DrawState state, Color color)
        {
            // With a description, the caption is drawn bold and the description below it, and the
            // pair is centred vertically. With bold height 15, description 26 and bounds height
            // 50, totalHeight is 44 and top is Y + 3.
            if (this.Description.Length != 0)
            {
                using (Font boldFont = new Font(font, FontStyle.Bold))
                {
                    int descriptionHeight = IndependentText.MeasureText(context.Graphics, this.Description, font, bounds.Width, textFormat).Height;
                    int totalHeight = boldFont.Height + 3 + descriptionHeight;
                    int top = bounds.Y + (bounds.Height / 2) - (totalHeight / 2);
                    Rectangle textBounds = new Rectangle(bounds.X, top, bounds.Width, boldFont.Height);
                    context.Renderer.DrawText(context, textBounds, this.Text, boldFont, textFormat, state, color);
                    // This gap must equal the 3 used in totalHeight, or the block is no longer
                    // centred.
                    top += boldFont.Height + 3;
                    textBounds = new Rectangle(bounds.X, top, bounds.Width, descriptionHeight);
                    context.Renderer.DrawText(context, textBounds, this.Description, font, textFormat, state, color);
                }
            }
            else
            {
                base.DrawText(context, bounds, text, font, textFormat, state, color);
            }
        }

        protected override Size MeasureText(Graphics graphics, string text, Font font, TextFormattingInformation textFormat)
        {
            // In order to accomodate the description we need to take into account double the size of the text on the
            // menu item. We also want to keep the menu item to a reasonable size
            if (this.Description.Length != 0)
            {
                Size textSize;

                using (Font boldFont = new Font(font, FontStyle.Bold))
                {
                    textSize = base.MeasureText(graphics, text, boldFont, textFormat);
                }

                int descriptionTextWidth = FindTextWidthForHeight(graphics, this.Description, font, font.Height * 2, textFormat);
                return new Size(Math.Max(textSize.Width, descriptionTextWidth), textSize.Height);
            }
            else
            {
                return base.MeasureText(graphics, text, font, textFormat);
            }
        }

        /// <summary>
        /// Steps down from the single-line width in 10 px steps while the wrapped height stays
        /// within the limit, and returns the last width that stayed within it. Two lines
        /// exactly 2 x the font height still fit.
        /// </summary>
        private int FindTextWidthForHeight(Graphics graphics, string text, Font font, int height, TextFormattingInformation textFormat)
        {
            // start at full width
            Size fullSize = IndependentText.MeasureText(graphics, text, font, textFormat);
            int startWidth = fullSize.Width;
            int width = startWidth;
            int widthStep = 10;
            int lowestWidth = width;

            for (int currentWidth = startWidth - widthStep; currentWidth > 0; currentWidth -= widthStep)
            {
                Size currentSize = IndependentText.MeasureText(graphics, text, font, currentWidth, textFormat);

                if (currentSize.Height <= height)
                {
                    lowestWidth = currentWidth;
                }
                else
                {
                    // time to stop - return the last width that fitted
                    return lowestWidth;
                }

            }

            // Reached when every width down to 1-10 px still fit, including text narrower than one
            // step. The full single-line width is returned.
            return startWidth;
        }

        protected override WidgetEdges DefaultPadding
        {
            get
            {
                // 40 px on the left and 20 px on the right, with 5 px above and below.
                return new WidgetEdges(40, 5, 20, 5);
            }
        }

        protected override WidgetEdges DefaultMargin
        {
            get
            {
                return WidgetEdges.Empty;
            }
        }

        protected override Size MeasureCore(RenderingContext context)
        {
            Size preferredSize = base.MeasureCore(context);

            if (this.Description.Length != 0)
            {
                // An item with a description is at least 42 px tall, whatever the measured text.
                preferredSize.Height = Math.Max(preferredSize.Height, 42);
            }

            return preferredSize;
        }

        /// <summary>
        /// Gets or sets the <see cref="System.String"/> of text associated with the item.
        /// </summary>
        /// <value>The default value is an empty <see cref="System.String"/>.</value>
        [Localizable(true)]
        [Category("Appearance")]
        [DefaultValue("")]
        [Description("The description of the item.")]
        public virtual string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                if (value != this.description)
                {
                    // Null is stored as empty, so Length checks never see null.
                    if (value == null)
                    {
                        value = string.Empty;
                    }

                    this.description = value;
                    this.InvalidateMeasure(false);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the shortcut for this item is shown on the right hand side
        /// of the text.
        /// </summary>
        /// <value>The default value is false.</value>
        [DefaultValue(false)]
        [Browsable(false)]
        public sealed override bool ShowShortcut
        {
            get
            {
                return base.ShowShortcut;
            }
            set
            {
                // The assigned value is ignored. The shortcut stays hidden.
                base.ShowShortcut = false;
            }
        }
    }
}
