using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Zaldaren.Ribbon.Items
{
	/// <summary>
	/// A glyph button of a scroll bar. While it is held down it activates again and again
	/// (unless <see cref="EnableRepeat"/> is off).
	/// </summary>
	[ToolboxItem(false)]
	public class ScrollButton : GlyphButton
	{
		private const int InitialDelay = 400;
		private const int RepeatInterval = 50;

		private bool enableRepeat = true;
		private ScrollBarType scrollBarType = ScrollBarType.Normal;
		private Timer repeatTimer;

		public ScrollButton()
		{
		}

		/// <summary>Gets or sets whether holding the button down repeats its activation.</summary>
		[DefaultValue(true)]
		public bool EnableRepeat
		{
			get { return enableRepeat; }
			set { enableRepeat = value; }
		}

		/// <summary>Gets or sets the look of the scroll bar the button belongs to.</summary>
		[DefaultValue(ScrollBarType.Normal)]
		public ScrollBarType ScrollBarType
		{
			get { return scrollBarType; }
			set
			{
				scrollBarType = value;
				InvalidateDrawing();
			}
		}

		protected internal override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (enableRepeat && e.Button == MouseButtons.Left && Enabled)
			{
				PerformActivate();
				StartRepeat();
			}
		}

		protected internal override void OnMouseUp(MouseEventArgs e)
		{
			bool repeating = repeatTimer != null;
			StopRepeat();
			if (repeating)
			{
				// The presses were already activated while the button was held down.
				pushed = false;
				OnPushedChanged();
				return;
			}
			base.OnMouseUp(e);
		}

		protected internal override void OnMouseLostCapture()
		{
			StopRepeat();
			base.OnMouseLostCapture();
		}

		private void StartRepeat()
		{
			StopRepeat();
			repeatTimer = new Timer();
			repeatTimer.Interval = InitialDelay;
			repeatTimer.Tick += OnRepeatTick;
			repeatTimer.Start();
		}

		private void StopRepeat()
		{
			if (repeatTimer != null)
			{
				repeatTimer.Dispose();
				repeatTimer = null;
			}
		}

		private void OnRepeatTick(object sender, EventArgs e)
		{
			repeatTimer.Interval = RepeatInterval;
			if (Enabled && Hot)
				PerformActivate();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				StopRepeat();
			base.Dispose(disposing);
		}
	}
}
