using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
namespace Dalretro.Audio
{
    /// <summary>
    /// A sound level meter is a component that allows audio signal level to be viewed.
    /// The sound level meter draws a horizontal line across the middle of the screen from left to right.
    /// If the input sound level departs from zero, the line is deflected either upwards or downwards.
    /// </summary>
    [ToolboxBitmap(typeof(SoundLevelMeter), "Bitmap.SoundLevelMeter.ico")]
    [Description("A sound level meter is a component that allows audio signal level to be viewed. " +
    "The sound level meter draws a horizontal line across the middle of the screen from left to right. " +
    "If the input sound level departs from zero, the line is deflected either upwards or downwards.")]
    public class SoundLevelMeter : Control
    {
        /// <summary>
        /// When true, OnPaint skips the built-in drawing so a handler of the Paint event can draw
        /// instead.
        /// </summary>
        private bool _ownerDraw;
        /// <summary>
        /// Never null: the Data setter swaps a null for an empty array, so drawing can rely on
        /// Length.
        /// </summary>
        private short[] _data = new short[0];
        /// <summary>
        /// Initializes a new instance of the SoundLevelMeter class.
        /// </summary>
        public SoundLevelMeter()
            : base()
        {
            // Applies control styles.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            // ResizeRedraw repaints the whole control on resize, because every point's x and y
            // scale with the client size.
            SetStyle(ControlStyles.ResizeRedraw, true);
            // Assigning the property runs UpdateStyles, so CreateParams adds the sunken client
            // edge.
            BorderStyle = BorderStyle.Fixed3D;
            BackColor = Color.Black;
            ForeColor = Color.Lime;
        }
        /// <summary>
        /// Draws the sound to the SoundLevelMeter control
        /// </summary>
        /// <param name="g">The Graphics</param>
        /// <param name="buffer">The sound array</param>
        private void DrawIndicator(Graphics g, Rectangle rect, short[] buffer)
        {
            g.Clear(this.BackColor);
            Pen myPen = new Pen(ForeColor, 1);
            // Despite its name, xMid is the vertical centre line, half the height: 100 pixels high
            // gives 50.
            int height = rect.Height, xMid = height / 2;
            // With no samples the control still shows a flat line across the centre, which is the
            // zero level.
            if (buffer.Length == 0)
            {
                this.DrawLine(g, myPen, rect.Width, xMid);
                myPen.Dispose();
                return;
            }
            // 65536 is the full span of a 16-bit sample, so the widest swing from the centre is
            // half the height. With height 100, a sample of 32767 lands at y = 50 - 49 = 1.
            int max = 65536;
            Point[] points = new Point[buffer.Length];
            // Each sample gets whole pixels: 300 pixels and 100 samples give a step of 3. With
            // more samples than pixels the step is 1 and the later points run past the right edge.
            int step = (rect.Width > this._data.Length) ? rect.Width / this._data.Length : 1;
            for (int i = 0; i < this._data.Length; i++)
            {
                // Positive samples go upward because screen y grows downward. The product stays
                // within int for any realistic height.
                int y = xMid - ((height * this._data[i]) / max);
                // The last point is pinned to the right edge so the line always reaches it,
                // whatever remainder the integer step leaves.
                int x = (i < this._data.Length - 1) ? step * i : rect.Width;
                points[i] = new Point(x, y);
            }
            // DrawLines needs at least two points, so a single-sample buffer is drawn as a flat line at its level.
            if (points.Length < 2)
                this.DrawLine(g, myPen, rect.Width, points[0].Y);
            else
                g.DrawLines(myPen, points);
            myPen.Dispose();
        }
        /// <summary>
        /// Нарисовать линию
        /// </summary>
        /// <param name="g">Graphics object</param>
        /// <param name="w">Ширина линии</param>
        /// <param name="h">Высота линии</param>
        private void DrawLine(Graphics g, Pen pen, int w, int h)
        {
            g.DrawLine(pen, 0, h, w, h);
        }
        /// <summary>
        /// Method that is called when a part or all of the meter needs to be redrawn
        /// Draw sound
        /// </summary>
        /// <param name="pe">Event argument to the PaintEventArgs</param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            if (!this._ownerDraw)
            {
                this.DrawIndicator(pe.Graphics, this.ClientRectangle, this._data);
            }
            // The base call raises the Paint event, which is what an owner-drawn control relies
            // on.
            base.OnPaint(pe);
        }
        /// <summary>
        /// Gets or sets owner drawing. If true then the control does not draw the sound itself.
        /// </summary>
        public bool OwnerDraw
        {
            get { return this._ownerDraw; }
            set { this._ownerDraw = value; }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public short[] Data
        {
            get { return this._data; }
            set
            {
                // Refresh repaints at once, so each assignment shows up synchronously on the
                // calling thread.
                this._data = value;
                if (this._data == null)
                {
                    this._data = new short[0];
                }
                this.Refresh();
            }
        }
        private BorderStyle borderStyle;
        /// <summary>
        /// Gets or sets the border style for the control.
        /// </summary>
        [Description("Gets or sets the border style for the control.")]
        [DefaultValue(BorderStyle.Fixed3D)]
        public BorderStyle BorderStyle
        {
            get
            {
                return borderStyle;
            }
            set
            {
                if (borderStyle != value)
                {
                    // Only checked when the value changes; an undefined value is rejected before
                    // it can reach CreateParams.
                    if (!Enum.IsDefined(typeof(BorderStyle), value))
                    {
                        throw new InvalidEnumArgumentException("value", (int)value, typeof(BorderStyle));
                    }
                    borderStyle = value;
                    // UpdateStyles reads CreateParams again, so the new border takes effect
                    // without recreating the handle.
                    UpdateStyles();
                }
            }
        }
        /// <summary>
        /// This member overrides <see cref="Control.CreateParams"/>.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Both border bits are cleared first, so switching styles never leaves the old
                // border behind.
                cp.ExStyle |= 0x10000; // WS_EX_CONTROLPARENT
                cp.ExStyle &= ~0x200; // WS_EX_CLIENTEDGE
                cp.Style &= ~0x800000; // WS_BORDER
                // BorderStyle.None keeps both borders cleared.
                switch (borderStyle)
                {
                    case BorderStyle.FixedSingle:
                        cp.Style |= 0x800000; // WS_BORDER
                        break;
                    case BorderStyle.Fixed3D:
                        cp.ExStyle |= 0x200; // WS_EX_CLIENTEDGE
                        break;
                }
                return cp;
            }
        }
    }
}
