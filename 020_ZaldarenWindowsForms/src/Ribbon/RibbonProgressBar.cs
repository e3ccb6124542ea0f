/*
 * Draws a ribbon progress bar that fills a white track with the theme base colour in proportion to
 * its value, and writes its label right-aligned to the left of the track. Value2 takes a
 * fractional value, clamps it to Maximum and pushes a rounded integer into the base Value, which
 * painting reads. Painting falls back to the base renderer unless the active colour table is a
 * CustomColorTable.
 */
using System;

using System.Drawing;
using System.Windows.Forms;

using Zaldaren.Runtime.InteropServices;

using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Rendering;

using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms.Ribbon
{

    public sealed class RibbonProgressBar : Zaldaren.Ribbon.Items.ProgressBar
    {
        bool active = true;
        float _value;
        /// <summary>
        /// Values are clamped only from above, so a value below Minimum passes through unchanged.
        /// Math.Round rounds half to even by default, so 2.5 becomes 2 and 3.5 becomes 4.
        /// </summary>
        public float Value2
        {
            get
            {
                return _value;
            }

            set
            {
                if (_value != value)
                {
                    if (value > Maximum)
                    {
                        value = Maximum;
                    }

                    _value = value;

                    base.Value = (int)Math.Round(_value);

                    InvalidateMeasure(false);
                }
            }
        }
        protected override bool StretchContent
        {
            get
            {
                return false;
            }
        }

        int upperbound = 100;

        public int UpperBound
        {
            get { return upperbound; }
            set
            {
                upperbound = value;
            }
        }


        protected override void DrawBackground(RenderingContext context)
        {
            if (!active)
            {
                return;
            }

            context.Graphics.FillRectangle(Brushes.White, this.ContentBounds);
        }

        protected override void DrawForeground(RenderingContext context)
        {
            if (!active)
            {
                return;
            }

            // Only the custom colour table gets the flat themed look. Any other table hands all
            // foreground drawing, text included, to the base.
            if (!(context.Renderer.ColorTable is CustomColorTable))
            {
                base.DrawForeground(context);

                return;
            }

            int width = this.ContentBounds.Width;

            // Filled width in pixels is proportional to the value, e.g. Value 25 in 0..100 over a
            // 90 pixel bar gives 22.5, which Convert rounds to 22. Equal Minimum and Maximum
            // give an empty fill.
            int filledWidth = this.Maximum == this.Minimum ? 0 : Convert.ToInt32((double)(this.Value - this.Minimum) / (double)(this.Maximum - this.Minimum) * width);

            // A fill narrower than 2 pixels is not drawn, so a value just above Minimum shows an
            // empty white track.
            if (filledWidth >= 2)
            {
                Rectangle bounds = this.ContentBounds;

                bounds.Width = filledWidth;

                // Right-to-left layouts anchor the fill to the right edge of the track, so the
                // fill grows leftward.
                if (base.RightToLeft)
                {
                    bounds.X = this.ContentBounds.Right - filledWidth;
                }

                using (SolidBrush brush = new SolidBrush(MetroTheme.ColorTable.BaseColor))
                {
                    context.Graphics.FillRectangle(brush, bounds);
                }
            }

            if (!string.IsNullOrWhiteSpace(Text))
            {
                Rectangle bounds = this.BoundsWithoutPadding;

                // The label box runs from the left of the padded bounds to 8 pixels short of the
                // track. Right alignment with path ellipsis keeps a long label pressed against the
                // bar.
                bounds.Width = this.ContentBounds.Left - bounds.Left - 8;
                gdi32.DrawText(context.Graphics, Text, Font, context.DefaultTextColor, bounds, DrawTextFlags.Right | DrawTextFlags.VerticalCenter | DrawTextFlags.SingleLine | DrawTextFlags.PathEllipsis);
            }
        }


        #region Constructors

        public RibbonProgressBar()
        {
            Stretch = true;

            Text = string.Empty;

            BarHeight = 12;
            BarWidth = 90;
            // The bar starts hidden, so its owner has to show it.
            Visible = false;
        }

        #endregion
    }
}
