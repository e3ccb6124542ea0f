/*
 * Renders a label's text as a clickable link. The text defaults to blue, and that color is used
 * for drawing. The font can be underlined at draw time. A hand cursor shows over the area inside
 * the padding, and releasing the mouse there activates the item. The ForeColor and UseForeColor
 * overrides only attach DefaultValue attributes that match the values the constructor sets.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Ribbon.Items
{
    public class Hyperlink : Label
    {
        private bool underline = true;

        public Hyperlink() : base()
        {
            this.ForeColor = Color.Blue;
            this.UseForeColor = true;
        }

        protected override void DrawText(RenderingContext context, Rectangle bounds, string text, Font font, TextFormattingInformation textFormat, DrawState state, Color color)
        {
            if (this.Underline)
            {
                // OR-ing Underline into font.Style keeps any bold or italic of the given font. The
                // using block disposes this temporary font once base has drawn with it.
                using (Font internalFont = new Font(font, font.Style | FontStyle.Underline))
                {
                    base.DrawText(context, bounds, text, internalFont, textFormat, state, color);
                }
            }
            else
            {
                base.DrawText(context, bounds, text, font, textFormat, state, color);
            }
        }

        protected internal override void OnMouseUp(MouseEventArgs e)
        {
            // Only a release over the bounds less padding activates. A release over the padding or
            // outside does nothing, and base handles the event in both cases.
            if (this.BoundsWithoutPadding.Contains(e.X, e.Y))
            {
                this.PerformActivate();
            }

            base.OnMouseUp(e);
        }

        protected internal override void OnSetCursor(Point position)
        {
            if (this.BoundsWithoutPadding.Contains(position))
            {
                Cursor.Current = Cursors.Hand;
            }
            else
            {
                base.OnSetCursor(position);
            }
        }

        [DefaultValue(true)]
        public override bool UseForeColor
        {
            get
            {
                return base.UseForeColor;
            }
            set
            {
                base.UseForeColor = value;
            }
        }

        [DefaultValue(typeof(Color), "Blue")]
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
            }
        }

        [Category("Appearance")]
        [DefaultValue(true)]
        [Description("Indicates whether the font is adjusted by adding an underline to it.")]
        public bool Underline
        {
            get
            {
                return this.underline;
            }
            set
            {
                this.underline = value;
                this.InvalidateDrawing();
            }
        }
    }
}
