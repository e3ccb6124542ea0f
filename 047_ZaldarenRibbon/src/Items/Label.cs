/*
 * Lays out and draws an item made of optional text and optional content (by default its image),
 * either side by side or with the content above the text. MeasureCore builds the preferred size
 * from the text size, the content size and ContentTextPadding. LayoutCore then splits
 * ContentLayoutBounds into contentBounds and textBounds, which DrawForeground and DrawContent read
 * when painting. Subclasses change this through MeasureContent, ContentLayoutBounds,
 * StretchContent, DrawText, DrawContent and ContentTextPadding. Setters that affect size call
 * InvalidateMeasure so measuring and layout run again.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Ribbon.Rendering;
using System.ComponentModel;
using System.Drawing;

namespace Zaldaren.Ribbon.Items
{
    /// <summary>
    /// Represents a label item that draws a caption, an image or both.
    /// </summary>
    public class Label : WidgetBase
    {
        /// <summary>
        /// Selects the branch in both MeasureCore and LayoutCore: Underneath stacks content over
        /// text, and any other value places them side by side.
        /// </summary>
        private TextContentRelation textContentRelation;
        /// <summary>
        /// Written by LayoutCore, which first resets it to Rectangle.Empty; DrawContent draws
        /// nothing while it is empty.
        /// </summary>
        protected Rectangle contentBounds;
        /// <summary>
        /// Written by LayoutCore; DrawForeground draws text only when this is not Rectangle.Empty.
        /// </summary>
        protected Rectangle textBounds;
        /// <summary>
        /// Read only through RightContentAlignment, which picks the edge the content sits on in the
        /// side-by-side layout.
        /// </summary>
        private Alignment labelAlignment;
        /// <summary>
        /// Minimum text width used by MeasureCore, applied whenever ShowText is true, even for
        /// empty text.
        /// </summary>
        private int textSpace;
        private bool showContent = true;
        private bool showText = true;

        /// <summary>
        /// Creates a new <see cref="Zaldaren.Ribbon.Items.Label"/> object.
        /// </summary>
        public Label()
        {
        }

        /// <summary>
        /// Measures the content only of the item
        /// </summary>
        /// <returns>The preferred size of the content, expressed as a <see cref="System.Drawing.Size"/>.</returns>
        protected virtual Size MeasureContent()
        {
            // The base content is the image at its own size. Without an image the result is
            // Size.Empty, which both MeasureCore and LayoutCore treat as no content.
            if (this.Image != null)
            {
                return this.Image.Size;
            }
            else
            {
                return Size.Empty;
            }
        }

        /// <summary>
        /// The area LayoutCore divides between content and text; the base uses the bounds minus
        /// padding.
        /// </summary>
        protected virtual Rectangle ContentLayoutBounds
        {
            get
            {
                return this.BoundsWithoutPadding;
            }
        }

        /// <summary>
        /// When true, the side-by-side layout widens the content by any width the item received
        /// beyond its DesiredSize.
        /// </summary>
        protected virtual bool StretchContent
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Measures the item and lays out its elements.
        /// </summary>
        protected override void LayoutCore()
        {
            base.LayoutCore();

            // Text counts only when it is shown and non-empty. When ShowContent is false,
            // contentSize stays empty, so no content is placed.
            bool hasText = this.ShowText == true && this.Text.Length != 0;
            Size contentSize = Size.Empty;

            if (this.ShowContent == true)
            {
                contentSize = this.MeasureContent();
            }

            Rectangle bounds = ContentLayoutBounds;
            // Both rectangles are reset so a part that is no longer present does not keep bounds
            // from an earlier layout.
            this.contentBounds = Rectangle.Empty;
            this.textBounds = Rectangle.Empty;

            if (this.TextContentRelation == TextContentRelation.Underneath)
            {
                // The content is centered horizontally at the top, and the text takes the full
                // width below it after ContentTextPadding. Example: bounds (0,0,80,50), a 32x32
                // image and padding 3 give content (24,0,32,32) and text (0,35,80,15).
                if (hasText == true && contentSize.Height != 0)
                {
                    //Both text and content
                    this.contentBounds = new Rectangle((bounds.X + (bounds.Width / 2)) - (contentSize.Width / 2), bounds.Y, contentSize.Width, contentSize.Height);
                    this.textBounds = new Rectangle(bounds.X, bounds.Y + (contentSize.Height + this.ContentTextPadding), bounds.Width, bounds.Height - (contentSize.Height + this.ContentTextPadding));
                }
                else if (contentSize.Height != 0)
                {
                    //Content only
                    this.contentBounds = new Rectangle((bounds.X + (bounds.Width / 2)) - (contentSize.Width / 2), bounds.Y, contentSize.Width, contentSize.Height);
                }
                else if (hasText == true)
                {
                    //Text only
                    this.textBounds = bounds;
                }
            }
            else
            {
                // remBounds shrinks as the content takes space, and what remains goes to the text.
                Rectangle remBounds = bounds;

                if (contentSize.Width != 0)
                {
                    if (this.StretchContent)
                    {
                        // Example: with DesiredSize width 150, bounds width 180 and a 100 px
                        // content, the content becomes 130 px wide.
                        if (bounds.Width > this.DesiredSize.Width)
                        {
                            contentSize.Width = contentSize.Width + (bounds.Width - this.DesiredSize.Width);
                        }
                    }

                    // The content is centered vertically and starts at the left edge of the area.
                    this.contentBounds = new Rectangle(remBounds.X, remBounds.Y + (remBounds.Height / 2) - (contentSize.Height / 2), contentSize.Width, contentSize.Height);

                    // RightContentAlignment moves the content to the right edge, leaving the left
                    // part for the text.
                    if (this.RightContentAlignment == true)
                    {
                        this.contentBounds.Offset(remBounds.Width - contentSize.Width, 0);
                    }

                    // The width drops by content plus padding on either side. The text area shifts
                    // right past the content only when the content sits at the left. Example:
                    // width 100, content 16 and padding 3 leave 81 px for the text, starting 19 px
                    // in.
                    remBounds.Width -= contentSize.Width + this.ContentTextPadding;

                    if (this.RightContentAlignment == false)
                    {
                        remBounds.Offset(contentSize.Width + this.ContentTextPadding, 0);
                    }
                }

                if (hasText == true)
                {
                    this.textBounds = remBounds;
                }
            }
        }

        /// <summary>
        /// Measures the text of the item.
        /// </summary>
        /// <param name="graphics">A <see cref="System.Drawing.Graphics"/> to draw on.</param>
        /// <param name="text">The text of the item.</param>
        /// <param name="font">A font to use.</param>
        /// <param name="textFormat">The formatting to use when measuring the text.</param>
        /// <returns>The preferred size, expressed as a <see cref="System.Drawing.Size"/>.</returns>
        protected virtual Size MeasureText(Graphics graphics, string text, Font font, TextFormattingInformation textFormat)
        {
            if (text.Length != 0)
            {
                return IndependentText.MeasureText(graphics, text, font, textFormat);
            }
            else
            {
                return Size.Empty;
            }
        }

        /// <inheritdoc/>
        protected override Size MeasureCore(RenderingContext context)
        {
            // Beside uses near-side formatting and Underneath uses centered formatting;
            // DrawForeground chooses the same way, so the measured and drawn text match.
            TextFormattingInformation textFormat = ((this.TextContentRelation == TextContentRelation.Beside) ?
                context.StandardNearsideText : context.StandardCenteredText);

            Size textSize = Size.Empty;

            if (this.ShowText == true)
            {
                textSize = this.MeasureText(context.Graphics, this.Text, this.Font, textFormat);
            }

            // TextSpace acts as a minimum width, so shorter text still reserves that space; when
            // ShowText is false the text width stays 0.
            if (this.ShowText == true)
            {
                textSize.Width = Math.Max(textSize.Width, this.TextSpace);
            }

            Size contentSize = Size.Empty;

            if (this.ShowContent == true)
            {
                contentSize = this.MeasureContent();
            }

            Size measuredSize = Size.Empty;

            // Widths add, with ContentTextPadding between them, only when both parts have width;
            // the height is the taller part. Example: text 50x13, image 16x16 and padding 3 give
            // 69x16.
            if (this.TextContentRelation == TextContentRelation.Beside)
            {
                if (textSize.Width != 0 && contentSize.Width != 0)
                {
                    measuredSize.Width = textSize.Width + this.ContentTextPadding + contentSize.Width;
                }
                else if (textSize.Width != 0)
                {
                    measuredSize.Width = textSize.Width;
                }
                else if (contentSize.Width != 0)
                {
                    measuredSize.Width = contentSize.Width;
                }

                measuredSize.Height = Math.Max(textSize.Height, contentSize.Height);
            }
            else
            {
                // Mirrors the side-by-side case on the vertical axis, with the width taken from
                // the wider part.
                if (textSize.Height != 0 && contentSize.Height != 0)
                {
                    measuredSize.Height = textSize.Height + this.ContentTextPadding + contentSize.Height;
                }
                else if (textSize.Height != 0)
                {
                    measuredSize.Height = textSize.Height;
                }
                else if (contentSize.Height != 0)
                {
                    measuredSize.Height = contentSize.Height;
                }

                measuredSize.Width = Math.Max(textSize.Width, contentSize.Width);
            }

            // In design mode, an item with neither text nor content still measures at least 16x16.
            if (DesignMode && textSize == Size.Empty && contentSize == Size.Empty)
            {
                measuredSize.Width = Math.Max(measuredSize.Width, 16);
                measuredSize.Height = Math.Max(measuredSize.Height, 16);
            }

            return measuredSize;
        }

        /// <inheritdoc/>
        protected override void DrawForeground(RenderingContext context)
        {
            base.DrawForeground(context);

            // The flags combine, so a disabled item under the mouse carries both Disabled and Hot.
            DrawState state = DrawState.Normal;

            if (this.Enabled == false)
            {
                state |= DrawState.Disabled;
            }

            if (this.Hot == true)
            {
                state |= DrawState.Hot;
            }

            // Text is drawn only when LayoutCore gave it bounds. UseForeColor chooses between
            // ForeColor and the context's default text color.
            if (this.TextBounds != Rectangle.Empty)
            {
                if (this.UseForeColor == true)
                {
                    DrawText(context, this.TextBounds, this.Text, this.Font, ((this.TextContentRelation == TextContentRelation.Beside) ? context.StandardNearsideText : context.StandardCenteredText), state, this.ForeColor);
                }
                else
                {
                    DrawText(context, this.TextBounds, this.Text, this.Font, ((this.TextContentRelation == TextContentRelation.Beside) ? context.StandardNearsideText : context.StandardCenteredText), state, context.DefaultTextColor);
                }
            }

            this.DrawContent(context, state);
        }

        protected virtual void DrawContent(RenderingContext context, DrawState state)
        {
            // Drawing needs both an image and content bounds. When ShowContent is false the bounds
            // are empty, so the image is not drawn.
            if (this.Image != null && this.ContentBounds != Rectangle.Empty)
            {
                context.Renderer.DrawImage(context, this.ContentBounds, this.Image, state);
            }
        }

        /// <summary>
        /// Every text drawing call passes through here before reaching the renderer; subclasses
        /// override it to change the font or the way text is placed.
        /// </summary>
        protected virtual void DrawText(RenderingContext context, Rectangle bounds, string text, Font font, TextFormattingInformation textFormat, DrawState state, Color color)
        {
            context.Renderer.DrawText(context, bounds, text, font, textFormat, state, color);
        }

        /// <summary>
        /// Gap in pixels between content and text, used in both measuring and layout.
        /// </summary>
        protected virtual int ContentTextPadding
        {
            get
            {
                return 3;
            }
        }

        /// <summary>
        /// Gets or sets the space available for text.
        /// </summary>
        /// <value>The default value is 0.</value>
        /// <exception cref="ArgumentOutOfRangeException">The value assigned is less than 0.</exception>
        [Category("Layout")]
        [DefaultValue(0)]
        [Description("Indicates the space available for text.")]
        public virtual int TextSpace
        {
            get
            {
                return this.textSpace;
            }
            set
            {
                // Negative values throw; 0 means no minimum text width.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                this.textSpace = value;
                this.InvalidateMeasure(false);
            }
        }

        /// <summary>
        /// True when the content goes to the right edge: left-to-right layout with Near, or
        /// right-to-left layout with Far.
        /// </summary>
        private bool RightContentAlignment
        {
            get
            {
                return (this.RightToLeft == false
                    && this.LabelAlignment == Alignment.Near)
                    || (this.RightToLeft == true
                    && this.LabelAlignment == Alignment.Far);
            }
        }

        /// <summary>
        /// Gets or sets how the label is aligned, regardless of the layout direction of its parent.
        /// </summary>
        /// <value>The default value is <see cref="Alignment.Near"/>.</value>
        [Category("Layout")]
        [DefaultValue(typeof(Alignment), "Near")]
        [Description("Indicates how the label is aligned.")]
        public virtual Alignment LabelAlignment
        {
            get
            {
                return this.labelAlignment;
            }
            set
            {
                // Assigning the current value skips the measure invalidation.
                if (value != this.labelAlignment)
                {
                    this.labelAlignment = value;
                    this.InvalidateMeasure(false);
                }
            }
        }

        /// <inheritdoc/>
        protected override WidgetEdges DefaultPadding
        {
            get
            {
                return new WidgetEdges(3, 3, 3, 3);
            }
        }

        protected Rectangle TextBounds
        {
            get
            {
                return this.textBounds;
            }
        }

        protected internal Rectangle ContentBounds
        {
            get
            {
                return this.contentBounds;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the image should be shown.
        /// </summary>
        /// <value>The default value is <b>true</b>.</value>
        [Category("Appearance")]
        [DefaultValue(true)]
        [Description("Indicates whether the content of the item should be shown.")]
        public virtual bool ShowContent
        {
            get
            {
                return this.showContent;
            }
            set
            {
                // Unlike LabelAlignment, every assignment invalidates measure, even when the value
                // is unchanged; ShowText and TextContentRelation behave the same way.
                this.showContent = value;

                this.InvalidateMeasure(false);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the text should be shown, if any.
        /// </summary>
        /// <value>The default value is <b>true</b>.</value>
        [Category("Appearance")]
        [DefaultValue(true)]
        [Description("Indicates whether the text is shown, if available.")]
        public bool ShowText
        {
            get
            {
                return this.showText;
            }
            set
            {
                this.showText = value;

                this.InvalidateMeasure(false);
            }
        }

        /// <summary>
        /// Gets or sets how the text is positioned relative to the image of the item.
        /// </summary>
        /// <value>The default value is <see cref="Zaldaren.Ribbon.TextContentRelation.Beside"/>.</value>
        [Category("Appearance")]
        [DefaultValue(typeof(TextContentRelation), "Beside")]
        [Description("Indicates how the text is positioned relative to the content of the item.")]
        public TextContentRelation TextContentRelation
        {
            get
            {
                return this.textContentRelation;
            }
            set
            {
                this.textContentRelation = value;
                this.InvalidateMeasure(false);
            }
        }
    }
}
