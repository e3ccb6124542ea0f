/*
 * A fully user-painted progress bar. Each paint draws through a buffered graphics surface with
 * MetroRenderer, passing only Value and Maximum. Font and colours come from the theme when the bar
 * is constructed. They are then exposed read-only and hidden from the designer. Value is passed
 * through MathEx.Constrain with the base Minimum and Maximum before it reaches the base setter.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Drawing;

namespace Zaldaren.Windows.Forms.Metro {
    public class MetroProgressBar : ProgressBar {
        private const int DefaultWidth = 256;
        private const int DefaultHeight = 26;

        private IMetroColorTable ColorTable => MetroTheme.ColorTable;

        protected override Size DefaultSize => new Size(DefaultWidth, DefaultHeight);

        [DefaultValue(0)]
        public new int Value {
            get => base.Value;
            set {
                // The base ProgressBar setter throws for values outside Minimum..Maximum, so the
                // value is first passed through Constrain with those bounds.
                base.Value = MathEx.Constrain(value, base.Minimum, base.Maximum);
            }
        }

        /// <summary>
        /// Writes Minimum straight to the base, returning the bar to its starting position.
        /// </summary>
        public void ResetProgress() {
            base.Value = base.Minimum;
        }

        /// <summary>
        /// These read-only redeclarations hide the base setters only from code typed as
        /// MetroProgressBar. An assignment through a Control reference still reaches the base.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public new Font Font => base.Font;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public new Color ForeColor => base.ForeColor;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public new Color BackColor => base.BackColor;

        public MetroProgressBar() {
            // With UserPaint and AllPaintingInWmPaint set, OnPaint is the only drawing and no
            // separate background erase happens.
            base.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            base.Font = CreateFont();
            base.ForeColor = this.ColorTable.ProgressBarForegroundColor;
            base.BackColor = this.ColorTable.ProgressBarBackgroundColor;
        }

        protected Font CreateFont() {
            return TextRendererHelper.GetTextRendererDpiSafeFont(MetroTheme.Fontname, 13, FontStyle.Regular);
        }

        protected override void OnPaint(PaintEventArgs pevent) {
            // The frame is composed off-screen for the client rectangle and copied to the screen
            // by Render. The using block disposes the buffer after every paint.
            using (var bufferedGraphics = Zaldaren.Drawing.BufferedGraphicsManager.Current.Allocate(pevent.Graphics, this.ClientRectangle)) {
                MetroRenderer.DrawProgressBar(bufferedGraphics.Graphics, ClientRectangle, this.Value, this.Maximum);
                bufferedGraphics.Render();
            }
        }
    }
}
