/*
 * Shared sizing and input behavior for ribbon buttons built on the library Button. MeasureCore
 * picks the font and text, measures the text through MeasureText and the content through
 * MeasureContent, then combines the two. They sit side by side or stacked, depending on
 * TextContentRelation. The Collapsed flag removes the text from that measurement and invalidates
 * the cached measure when it changes. The mouse-up, animation and hot-state overrides control when
 * activation fires, which animation frames reach the base and what happens when hot-state handling
 * throws.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms.Ribbon
{
    public abstract class RibbonButtonBase : Zaldaren.Ribbon.Items.Button
    {
        /// <summary>
        /// The default constructor takes the theme's default font; the text constructor leaves the
        /// font to the base class.
        /// </summary>
        protected RibbonButtonBase()
        {
            Font = (Font)MetroTheme.DefaultFont;
        }

        protected RibbonButtonBase(string text) : base(text)
        {
        }

        private bool collapsed;
        public bool Collapsed
        {
            get => collapsed;
            set
            {
                // Only a real change invalidates the measure, so assigning the same value again
                // causes no remeasure.
                if (collapsed != value)
                {
                    collapsed = value;
                    InvalidateMeasure();
                }
            }
        }

        /// <summary>
        /// Applied last in MeasureCore as a lower bound on the width; 0 leaves the measured width
        /// unchanged.
        /// </summary>
        public int MinWidth { get; set; }

        protected internal override void OnMouseUp(MouseEventArgs e)
        {
            // A left release clears the pushed state, and the button activates only if the release
            // point lies inside Bounds, so moving off the button before releasing cancels the
            // click.
            if (Pushed && e.Button == MouseButtons.Left)
            {
                pushed = false;
                if (Bounds.Contains(e.X, e.Y))
                {
                    PerformActivate();
                }
            }
        }

        protected internal override void OnAnimationTick(AnimationContext context, double progress)
        {
            // Only the start and end frames (progress exactly 0 or 1) reach the base animation, so
            // the visual state jumps between them without intermediate frames.
            if (progress == 0d || progress == 1d)
            {
                base.OnAnimationTick(context, progress);
            }
        }

        protected override void OnHotChanged(HotStateChangeType changeType)
        {
            try
            {
                // If the base hot-state handling throws, the exception is dropped and the button
                // is simply redrawn.
                base.OnHotChanged(changeType);
            }
            catch
            {
                InvalidateDrawing();
            }
        }

        protected override Size MeasureText(Graphics graphics, string text, Font font, TextFormattingInformation textFormat)
        {
            // With a drop-down below the content (Farside), a marker is appended so the measured
            // width reserves room for it. "Paste" is measured as "Paste *". Text ending in a
            // newline gets a bare "*", and so does empty text.
            if (PopupWidget != null && TextContentRelation == TextContentRelation.Farside && DropDownStyle != DropDownStyle.None)
            {
                if (text.Length != 0 && !text.EndsWith(Environment.NewLine, StringComparison.Ordinal))
                {
                    text += " *";
                }
                else
                {
                    text += "*";
                }
            }

            // Non-empty text is measured with gdi32.CalcTextSize; only empty text reaches the base
            // measurement.
            if (text.Length > 0)
            {
                return gdi32.CalcTextSize(graphics, text, font);
            }
            return base.MeasureText(graphics, text, font, textFormat);
        }

        protected override Size MeasureCore(RenderingContext context)
        {
            var textFormat = TextContentRelation == TextContentRelation.Nearside ? context.StandardNearsideText : context.StandardCenteredText;
            var textSize = Size.Empty;
            Font font = Font;
            var text = Text;
            using (var emphasizedFont = new Font(Font, FontStyle.Italic))
            {
                // Text wrapped in double asterisks is emphasized: "**New**" is measured as "New"
                // in the italic font. Replace removes every "**", not only the outer pair. The
                // italic font exists only for this call, so all measuring stays inside the using
                // block.
                if (text.StartsWith("**", StringComparison.Ordinal) && text.EndsWith("**", StringComparison.Ordinal))
                {
                    text = text.Replace("**", "");
                    font = emphasizedFont;
                }

                if (ShowText && !Collapsed)
                {
                    textSize = MeasureText(context.Graphics, text, font, textFormat);
                }
                // TextSpace acts as a minimum width for text that is shown and not collapsed.
                if (ShowText && !Collapsed)
                {
                    textSize.Width = Math.Max(textSize.Width, TextSpace);
                }

                var contentSize = Size.Empty;
                if (ShowContent)
                {
                    contentSize = MeasureContent();
                }

                Size size = Size.Empty;
                // Nearside places text and content side by side. When both are present their
                // widths add with ContentTextPadding between them, and the height is the larger of
                // the two. For example, text 40 wide, content 16 and padding 3 give 59. Farside
                // stacks them instead, summing the heights and taking the larger width.
                if (TextContentRelation == TextContentRelation.Nearside)
                {
                    if (textSize.Width != 0 && contentSize.Width != 0)
                    {
                        size.Width = textSize.Width + ContentTextPadding + contentSize.Width;
                    }
                    else if (textSize.Width != 0)
                    {
                        size.Width = textSize.Width;
                    }
                    else if (contentSize.Width != 0)
                    {
                        size.Width = contentSize.Width;
                    }
                    size.Height = Math.Max(textSize.Height, contentSize.Height);
                }
                else
                {
                    if (textSize.Height != 0 && contentSize.Height != 0)
                    {
                        size.Height = textSize.Height + ContentTextPadding + contentSize.Height;
                    }
                    else if (textSize.Height != 0)
                    {
                        size.Height = textSize.Height;
                    }
                    else if (contentSize.Height != 0)
                    {
                        size.Height = contentSize.Height;
                    }
                    size.Width = Math.Max(textSize.Width, contentSize.Width);
                }

                var desiredSize = size;

                // A nearside button with a drop-down gets 12 more width.
                if (PopupWidget != null && DropDownStyle != DropDownStyle.None && TextContentRelation == TextContentRelation.Nearside)
                    desiredSize.Width += 12;

                // Farside height is fixed, so that adding the vertical padding back yields 67
                // whatever the text and content measured.
                if (TextContentRelation == TextContentRelation.Farside)
                    desiredSize.Height = 67 - Padding.Vertical;

                if (desiredSize.Width < MinWidth)
                    desiredSize.Width = MinWidth;

                return desiredSize;
            }
        }
    }
}
