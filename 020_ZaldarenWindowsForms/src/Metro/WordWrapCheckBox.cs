/*
 * A check box whose height follows its wrapped text. Each change of text, font or size remeasures
 * the text at the available width and sets Height to fit it plus padding.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Zaldaren.Drawing;

namespace Zaldaren.Windows.Forms.Metro
{
    using System.ComponentModel;

    public class WordWrapCheckBox : MetroCheckBox
    {
        private const int VerticalPadding = 5;
        private IContainer components;

        public WordWrapCheckBox()
            : base()
        {
            this.InitializeComponent();

            // ResizeRedraw repaints the whole control on every resize, because wrapped lines move
            // when the width changes.
            this.ResizeRedraw = true;
            this.WordWrap = true;
        }

        private void ResizeLabel()
        {
            // The available width excludes TextOffset, and the unbounded height lets measurement
            // wrap lines instead of clipping them.
            Size size = new Size(this.Width - TextOffset, Int32.MaxValue);

            size = TextRenderer.MeasureText(this.Text, this.Font, size, this.TextFormatFlags);
            // Example: text 34 pixels high with 2 pixels of padding top and bottom gives 34 + 4 +
            // 5 = 43.
            this.Height = size.Height + this.Padding.Vertical + VerticalPadding;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);

            this.ResizeLabel();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);

            this.ResizeLabel();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // Setting Height here raises SizeChanged again, but the second pass computes the same
            // height, so resizing stops.
            this.ResizeLabel();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
        }
    }
}
