/*
 * A label that paints its own text through GDI text calls. It offers an optional one-pixel shadow,
 * alignment taken from TextAlign and an ellipsis tail for single-line text that ends in a quote.
 * It can be bound to a command; whenever the command raises Updated, the label copies its enabled
 * state, visibility and text and refreshes its tooltip.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms
{
    public class LabelEx : Label, ICommandControl
    {
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ICommand Command
        {
            get { return command; }
            // Unhooks the old command first and ignores reassignment of the same command. It then
            // calls the update handler directly, so the label shows the new command's state at
            // once instead of waiting for its first Updated event.
            set
            {
                if (!ReferenceEquals(command, value))
                {
	                if (command != null) command.Updated -= command_Updated;
                    command = value;
                    if (command != null)
                    {
                        command.Updated += command_Updated;
                        command_Updated(command, new CommandEventArgs(command));
                    }
                }
            }
        }
        private ICommand command = null;

	    private void command_Updated(object sender, CommandEventArgs e)
        {
            Enabled = e.Command.Enabled;
            Visible = e.Command.Visible;
            Text = e.Command.Text;
            if (e.Command.ToolTipProvider != null) e.Command.SetToolTip(this);
            Invalidate();
        }

        private string text = string.Empty;
		private DrawTextFlags flags = DrawTextFlags.DT_WORDBREAK;
		private bool hasshadow = false;
		private Color shadowcolor = Color.White;
		private bool allowwrapping = true;

		public LabelEx()
        {
			
			// Double buffering with all painting done in WM_PAINT avoids flicker, and ResizeRedraw
			// repaints the whole label when its size changes, which aligned or wrapped text needs.
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			
			BackColor = Color.Transparent;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            Command = null;
        }

        public override string Text
        {
            get
            {
                return text;
            }
            set
            {
                // Only a different value passes this check, so assigning the same text raises no
                // TextChanged and causes no repaint.
                if (text != value)
                {
                    text = value;
                    if (IsHandleCreated)
                        user32.SetWindowText(Handle, text);
                    base.Text = value;
                    OnTextChanged(EventArgs.Empty);
                    Invalidate();
                }
            }
        }

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DrawTextFlags DrawTextFlags
		{
			get
			{
				return flags;
			}
			set
			{
				flags = value;
			}
		}

		[Browsable(true)]
		[DefaultValue(false)]
		public bool HasShadow {
			get {
				return hasshadow;
			}

			set {
				if (hasshadow != value) {
					hasshadow = value;
					Invalidate();
				}
			}
		}

		[Browsable(true)]
		[DefaultValue(typeof(Color), "White")]
		public Color ShadowColor {
			get {
				return shadowcolor;
			}

			set {
				if (shadowcolor != value) {
					shadowcolor = value;
					Invalidate();
				}
			}
		}

		[Browsable(false)]
		[DefaultValue(FlatStyle.System)]
		public new FlatStyle FlatStyle
        {
            get
            {
				return FlatStyle.System;
            }
			set
			{
			}
        }

		protected override void OnPaintBackground(PaintEventArgs pevent) {
			base.OnPaintBackground(pevent);
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
		}

        protected override void OnPaint(PaintEventArgs e)
        {
            // get and draw the text   
            Color foreColor = ForeColor;
            if (!Enabled)
				foreColor = SystemColors.GrayText;

			// With mnemonics on but keyboard cues hidden, the prefix ampersand is hidden; with
			// mnemonics off, ampersands are drawn literally.
			DrawTextFlags dtFlags = flags;
			if (base.UseMnemonic && !this.ShowKeyboardCues)
				dtFlags |= DrawTextFlags.DT_HIDEPREFIX;
			else if (!base.UseMnemonic)
				dtFlags |= DrawTextFlags.DT_NOPREFIX;

			Rectangle rc = ClientRectangle;
		
			if (AllowWrapping == false)
				dtFlags |= DrawTextFlags.DT_SINGLELINE;

			string text = Text;
			string ellipses = string.Empty;

            
			// support top and bottom vertical centering
			if (TextAlign == ContentAlignment.TopCenter || TextAlign == ContentAlignment.MiddleCenter || TextAlign == ContentAlignment.BottomCenter)
			{
				dtFlags |= DrawTextFlags.DT_CENTER;
			}
			else if (TextAlign == ContentAlignment.TopRight || TextAlign == ContentAlignment.MiddleRight || TextAlign == ContentAlignment.BottomRight)
			{
				dtFlags |= DrawTextFlags.DT_RIGHT;
			}

			if (TextAlign == ContentAlignment.BottomLeft || TextAlign == ContentAlignment.BottomCenter || TextAlign == ContentAlignment.BottomRight)
			{
				dtFlags |= DrawTextFlags.DT_BOTTOM;
			}
			else if (TextAlign == ContentAlignment.MiddleLeft || TextAlign == ContentAlignment.MiddleCenter || TextAlign == ContentAlignment.MiddleRight)
			{
				// Middle alignment works by shifting the rectangle down by half of the client
				// height minus the calculated text height, so a 40-pixel label with 16-pixel text
				// moves down 12 pixels.
				rc.Offset(0, (rc.Height - gdi32.DrawText(e.Graphics, text, Font, ForeColor, rc, dtFlags | DrawTextFlags.DT_CALCRECT)) / 2);
			}

			Rectangle ellipsesrec = Rectangle.Empty;
			// When wrapping is off and the text is wider than the label, text ending in a double
			// quote gets a separate ellipsis-and-quote tail whose width is reserved at the right.
			// Other overflowing text gets no tail.
			if (AllowWrapping == false)
			{
				if (gdi32.CalcTextSize(e.Graphics, text, Font).Width > rc.Width)
				{
					if (text[text.Length - 1] == '"')
					{
						ellipses = "...\"";
						Size ts = gdi32.CalcTextSize(e.Graphics, ellipses, Font);
						ellipsesrec = new Rectangle(0, 0, ts.Width, ts.Height);
					}
				}
			}


			if (HasShadow)
			{
				// The shadow uses the same flags one pixel lower, in ShadowColor, and is drawn
				// before the main text so that text sits on top.
				Rectangle shadowrec = new Rectangle(rc.X, rc.Y + 1, rc.Width - ellipsesrec.Width, rc.Height);

				gdi32.DrawText(e.Graphics, text, Font, ShadowColor, shadowrec, dtFlags);

				if (ellipses.Length > 0)
				{
					gdi32.DrawText(e.Graphics, ellipses, Font, ShadowColor, new Rectangle(shadowrec.Right, shadowrec.Top, ellipsesrec.Width, shadowrec.Height), DrawTextFlags.DT_VCENTER);
				}
			}

			// The main text is narrowed by the tail width, and the tail is then drawn against the
			// right edge.
			gdi32.DrawText(e.Graphics, text, Font, foreColor, new Rectangle(rc.X, rc.Y, rc.Width - ellipsesrec.Width, rc.Height), dtFlags);
			if (ellipses.Length > 0)
			{
				gdi32.DrawText(e.Graphics, ellipses, Font, foreColor, new Rectangle(rc.Right - ellipsesrec.Width, rc.Top, ellipsesrec.Width, rc.Height), DrawTextFlags.DT_VCENTER);
			}
        }

		/// <summary>
		/// Read only at paint time; changing it does not invalidate, so the new value shows only
		/// after the next repaint.
		/// </summary>
		public bool AllowWrapping {
			get {
				return allowwrapping;
			}

			set {
				allowwrapping = value;
			}
		}
    }
}
