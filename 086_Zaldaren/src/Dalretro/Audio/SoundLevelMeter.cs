using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

namespace Dalretro.Audio {
	/// <summary>
	/// Sound level meter is a component that allows audio signal level to be viewed. The sound level meter draws a horizontal line across the middle of the screen from left to right. If the input sound level departs from zero, the line is deflected either upwards or downwards.
	/// </summary>
	[Description("Sound level meter is a component that allows audio signal level to be viewed. The sound level meter draws a horizontal line across the middle of the screen from left to right. If the input sound level departs from zero, the line is deflected either upwards or downwards.")]
	[ToolboxBitmap(typeof(SoundLevelMeter), "Bitmap.SoundLevelMeter.ico")]
	public class SoundLevelMeter : Control {
		/// <summary>
		/// When true, OnPaint draws nothing itself but still raises Paint for the user's handler.
		/// </summary>
		private bool _ownerDraw;
		private short[] _data = new short[0];

		public SoundLevelMeter() {
			// Double buffering keeps the Refresh on every data update from flickering.
			// ResizeRedraw repaints the whole control on resize.
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			BorderStyle = BorderStyle.Fixed3D;
			BackColor = Color.Black;
			ForeColor = Color.Lime;
		}

private void DrawIndicator(Graphics g, Rectangle rect, short[] buffer) {
	g.Clear(BackColor);
	using(Pen pen = new Pen(ForeColor,1)) {
		int indicatorHeight = rect.Height;
		int heightDiv2 = indicatorHeight / 2;
		// With no samples, a flat line is drawn across the middle.
		if(buffer.Length == 0) {
			DrawLine(g, pen, rect.Width, heightDiv2);
		}
		else {
			// Dividing by 65536 limits deflection to about half the height. At height 100, a
			// sample of 32767 gives h = 50 - 49 = 1, and -32768 gives h = 100.
			int maxWaveValue = ushort.MaxValue + 1;
			Point[] points = new Point[buffer.Length];						

			int scaleFactor = 1;
			
			if (rect.Width > _data.Length)
			{
				// Spreads the samples across the width: 400 px and 100 samples give 4 px per
				// sample. With more samples than pixels, the step stays 1.
				scaleFactor = rect.Width / _data.Length;
			}
			
			for(int j = 0; j < _data.Length; j++) {
				// Screen y grows downward, so positive samples are drawn above the middle.
				int h = heightDiv2 - indicatorHeight * _data[j]/maxWaveValue;
				// The last point is pinned to the right edge so the line always reaches it.
				int w = (j < _data.Length - 1) ? (scaleFactor * j) : rect.Width;
				points[j] = new Point(w, h);
			}
			if(points.Length == 1) DrawLine(g, pen, rect.Width, points[0].Y);
			else g.DrawLines(pen, points);
		}
	}
}

private void DrawLine(Graphics g, Pen pen, int w, int h) {
	g.DrawLine(pen, 0, h, w, h);
}

private void DrawIndicator3(Graphics g, Rectangle rect, short[] buffer) {
	g.Clear(BackColor);
	using(Pen pen = new Pen(ForeColor,1)) {
		int indicatorHeight = rect.Height;
		int heightDiv2 = indicatorHeight / 2;
		if(buffer.Length == 0) {
			DrawLine(g, pen, rect.Width, heightDiv2);
		}
		else {
			int maxWaveValue = ushort.MaxValue + 1;
			Rectangle[] rects = new Rectangle[buffer.Length];
			for(int i = 0; i < buffer.Length; i++) {
				int h = indicatorHeight * Math.Abs(buffer[i]) / maxWaveValue;
				int y = heightDiv2 - h;
				rects[i] = new Rectangle(i, y, 1, h*2);
			}
			using(SolidBrush sb = new SolidBrush(pen.Color)) {
				g.FillRectangles(sb, rects);
			}
		}
	}
}

		/// <summary>
		/// Raises the <see cref="System.Windows.Forms.Control.Paint"/> event.
		/// </summary>
		/// <param name="pe">A <see cref="System.Windows.Forms.PaintEventArgs"/> that contains the event data.</param>
		protected override void OnPaint(PaintEventArgs pe) {
			if(!_ownerDraw) {
				DrawIndicator(pe.Graphics,  ClientRectangle, _data);
			}
			base.OnPaint(pe);
		}

		/// <summary>
		/// Gets or sets whether the control is drawn by user.
		/// </summary>
		public bool OwnerDraw {
			get { return _ownerDraw; }
			set { _ownerDraw = value; }
		}

		/// <summary>
		/// Gets or sets data for the meter.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public short[] Data {
			get { return _data; }
			set { SetData(value); }
		}

		private delegate void SetDataCallback(short[] data);

		/// <summary>
		/// Calls from other threads are marshalled with a blocking Invoke. A null array becomes
		/// empty, and Refresh repaints at once.
		/// </summary>
		private void SetData(short[] data) {
			if(InvokeRequired) {
				SetDataCallback d = new SetDataCallback(SetData);
				Invoke(d, new object[] {data});
			}
			else {
				_data = data;
				if(_data == null) _data = new short[0];
				Refresh();
			}
		}
		private BorderStyle borderStyle;

		[Description("Gets or sets the border style for the control.")]
		[DefaultValue(BorderStyle.Fixed3D)]
		public BorderStyle BorderStyle {
			get {return borderStyle;}
			// An undefined value throws. UpdateStyles makes Windows read CreateParams again so the
			// new border shows.
			set {
				if (borderStyle != value) {
					if (!Enum.IsDefined(typeof(BorderStyle),value))
						throw new InvalidEnumArgumentException("value", (int)value, typeof(BorderStyle));
					borderStyle = value;
					UpdateStyles();
				}
			}
		}
		protected override CreateParams CreateParams {
			get {
				CreateParams cp = base.CreateParams;
				cp.ExStyle|=0x00010000; // WS_EX_CONTROLPARENT
				// Both border bits are cleared first so only the chosen style remains.
				// BorderStyle.None leaves neither set.
				cp.ExStyle &= (~0x00000200); // WS_EX_CLIENTEDGE
				cp.Style &=(~0x00800000); // WS_BORDER
				switch (borderStyle) {
					case BorderStyle.FixedSingle:
						cp.Style|= 0x00800000; // WS_BORDER
						break;

					case BorderStyle.Fixed3D:
						cp.ExStyle|= 0x00000200;// WS_EX_CLIENTEDGE
						break;
				}
					
				return cp;
			}
		}
	}
}
